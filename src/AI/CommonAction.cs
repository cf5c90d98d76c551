/*
 * A Behavior Designer action whose work is done in Lua. On awake it caches the AIInterface on the
 * same GameObject and the Lua global AI_CommonAction_CsharpCall. On each update it calls that
 * function with ActionName and the interface's two ids, and turns the first value returned into a
 * task status.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using XLua;

namespace AI {
    /// <summary>
    /// 通用执行任务（具体的保留在了Lua侧）
    /// </summary>
    [TaskCategory("Custom")]
    [TaskDescription("通用动作")]
    [LuaCallCSharp]
    public class CommonAction : Action
    {
        #region 配置
        public string ActionName = "Common";
        #endregion
        #region 变量
        private AIInterface aiInterface = null;
        private LuaFunction luaGlobalFun = null;
        public static int CommonActionCount = 0;
        #endregion
        #region 自带函数
        public override void OnAwake()
        {
            aiInterface = GetComponent<AIInterface>();
            luaGlobalFun = LuaEnvSingleton.Instance.Global.Get<LuaFunction>("AI_CommonAction_CsharpCall");
        }
        public override TaskStatus OnUpdate()
        {
            // Without an AIInterface the task fails before Lua is called or the counter changes.
            if (aiInterface == null) {
                return TaskStatus.Failure;
            }
            // The counter is static, so it totals calls across every CommonAction instance.
            CommonActionCount++;
            object[] ret = luaGlobalFun.Call(ActionName, aiInterface.idx, aiInterface.target_idx);
            if (ret != null && ret.Length > 0)
            {
                // A Lua return of 3 becomes Running here; a null or empty return falls through to
                // Failure.
                return AIUtils.getTaskStatusById(System.Convert.ToInt32(ret[0]));
            }
            return TaskStatus.Failure;
        }
        #endregion
    }


}
