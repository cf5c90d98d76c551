/*
 * Maps an integer status code, as returned from Lua by the custom tasks, onto a Behavior Designer
 * TaskStatus.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace AI
{
    public class AIUtils
    {
        public static TaskStatus getTaskStatusById(int id)
        {
            if (id == 0)
                return TaskStatus.Inactive;
            if (id == 1)
                return TaskStatus.Failure;
            if (id == 2)
                return TaskStatus.Success;
            if (id == 3)
                return TaskStatus.Running;
            // Any code outside 0 to 3, such as -1 or 4, falls back to Failure.
            return TaskStatus.Failure;
        }
    }

}
