namespace LorreNor
{
    #region Delegates

    /// <summary>
    /// Takes any delegate and returns its result as an untyped object, so callers must cast it
    /// themselves.
    /// </summary>
    public delegate object Dispatcher(System.Delegate action);

    #endregion Delegates

    /// <summary>
    /// Background and foreground login each have their own in-progress, failed and succeeded
    /// states, and Unknown means no login is needed. Values are numbered from 0 implicitly, so
    /// inserting a member shifts every later value.
    /// </summary>
    public enum LoginState
    {
        /// <summary>
        /// 未知,也就是无需登录
        /// </summary>
        Unknown,

        /// <summary>
        /// 正在后台登录
        /// </summary>
        BackgroundLogining,

        /// <summary>
        /// 后台登录失败
        /// </summary>
        BackgroundLoginFailed,

        /// <summary>
        /// 后台登录成功
        /// </summary>
        BackGroundLoginOk,

        /// <summary>
        /// 正在前台登录
        /// </summary>
        Logining,

        /// <summary>
        /// 前台登录失败
        /// </summary>
        LoginFailed,

        /// <summary>
        /// 前台登录成功
        /// </summary>
        LoginOk,

        /// <summary>
        /// 正在载入报表
        /// </summary>
        IndexReportLoading,

        /// <summary>
        /// 载入报表成功
        /// </summary>
        IndexReportLoaded,
    }
}
