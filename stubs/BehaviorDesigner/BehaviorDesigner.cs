// Stands in for the Behavior Designer runtime: the tree component and the task base classes. No
// tree runner here: the host part (a test) gives each task its GameObject, then calls OnAwake and
// OnUpdate as the tree would.
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : MonoBehaviour
    {
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running,
    }

    public abstract class Task
    {
        /// <summary>The GameObject of the tree that runs this task.</summary>
        public GameObject gameObject;

        public virtual void OnAwake() { }

        public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }

        protected T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public abstract class Action : Task { }

    public abstract class Conditional : Task { }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskCategoryAttribute : Attribute
    {
        public TaskCategoryAttribute(string category) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description) { }
    }
}
