/*
 * A Behavior Designer conditional whose test is done in Lua. On awake it caches the AIInterface on
 * the same GameObject and the Lua global AI_CommonCondition_CsharpCall. On each update it calls
 * that function with ConditionName and the interface's two ids, and maps the first value returned
 * to a task status.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using XLua;

namespace AI {
    /// <summary>
    /// 通用条件判断（具体的保留在了Lua侧）
    /// </summary>
    [TaskCategory("Custom")]
    [TaskDescription("通用条件判断")]
    [LuaCallCSharp]
    public class CommonCondition : Conditional
    {
        #region 配置
        public string ConditionName = "Common";
        #endregion
        #region 变量
        private AIInterface aiInterface = null;
        private LuaFunction luaGlobalFun = null;
        public static int CommonConditionCount = 0;
        #endregion
        #region 自带函数
        public override void OnAwake()
        {
            aiInterface = GetComponent<AIInterface>();
            luaGlobalFun = LuaEnvSingleton.Instance.Global.Get<LuaFunction>("AI_CommonCondition_CsharpCall");
        }
        public override TaskStatus OnUpdate()
        {
            // With no AIInterface on the GameObject the condition fails without calling Lua or
            // counting.
            if (aiInterface == null)
            {
                return TaskStatus.Failure;
            }
            // Static, so one total is shared by every CommonCondition instance.
            CommonConditionCount++;
            object[] ret = luaGlobalFun.Call(ConditionName, aiInterface.idx, aiInterface.target_idx);
            if (ret != null && ret.Length > 0)
            {
                // A Lua return of 2 maps to Success and 1 to Failure; a null or empty return falls
                // through to Failure.
                return AIUtils.getTaskStatusById(System.Convert.ToInt32(ret[0]));
            }
            return TaskStatus.Failure;
        }
        #endregion
    }


}
