namespace WebAction.流程
{
    /// <summary>
    /// 循环标签栈帧。
    /// </summary>
    internal class 循环状态
    {
        /// <summary>当前迭代中"开始标签"的索引</summary>
        public int 开始索引 { get; set; }

        /// <summary>整个循环结构的结束索引（真实"结束标签"位置）</summary>
        public int 结束索引 { get; set; }

        /// <summary>循环总次数</summary>
        public int 循环次数 { get; set; }

        /// <summary>当前执行到第几次</summary>
        public int 当前次数 { get; set; }

        /// <summary>配套变量名</summary>
        public string 循环变量名 { get; set; } = "";
    }
}
