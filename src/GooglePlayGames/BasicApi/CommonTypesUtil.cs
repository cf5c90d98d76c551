#if UNITY_ANDROID || UNITY_4_0

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Defines a colleciton of variables and methods for use with CommonType
    /// </summary>
    public class CommonTypesUtil
    {
        /// <summary>
        /// Evaluates if the specified response status represents a success state
        /// </summary>
        /// <returns><c>true</c>, if is success, <c>false</c> otherwise.</returns>
        /// <param name="status">Status.</param>
        public static bool StatusIsSuccess(ResponseStatus status) {
            return status > 0;
        }
    }
}

#endif
