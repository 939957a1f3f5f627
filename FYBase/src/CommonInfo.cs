namespace FYBase
{
    /// <summary>
    /// 通用回调信息
    /// </summary>
    public struct CommonInfo
    {
        /// <summary>
        /// 状态码
        /// </summary>
        public string status;

        /// <summary>
        /// 状态提示，成功或错误提示
        /// </summary>
        public string message;
    }
}
