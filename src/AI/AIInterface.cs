/*
 * A MonoBehaviour that holds the identifiers the custom behaviour-tree tasks pass to Lua:
 * CommonAction and CommonCondition look it up on their own GameObject and read idx and target_idx
 * on every update.
 */
using UnityEngine;
using XLua;

// 这个这件简直就是一个AI壳子 我再也不想 一个一个去挂响应的组件了
namespace AI
{
    [LuaCallCSharp]
    public class AIInterface : MonoBehaviour
    {
        #region 配置
        public float sight = 20;
        #endregion
        #region 变量
        public int idx = 0; // CharacterH ID
        public int target_idx = 0; // 目标的ID
        public int TargetConditionFrame = 1;

        private int conditionFrame = 0;
        private bool isCanCondition = false;
        #endregion
        #region 自带函数

        #endregion
        #region 组件基础

        void Start()
        {
        }
         #endregion
    }
}
