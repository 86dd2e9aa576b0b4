namespace MyChrom.Entity.TemporaryData
{
    /// <summary>
    /// 当前标题及从中拆出的关键词、城市、后缀、特性、型号、用途
    /// </summary>
    public class 临时标题
    {
        public string CP_NowPinBiaoTi { get; set; }
        public string CP_NowGuanJianCi { get; set; }
        public string CP_NowGuangChengShi { get; set; }
        public string CP_NowPinHouZhui { get; set; }
        public string CP_NowPinTeXing { get; set; }
        public string CP_NowPinXingHao { get; set; }
        public string CP_NowPinYongTu { get; set; }
    }

    /// <summary>
    /// 临时变量 1～10
    /// </summary>
    public class 临时变量
    {
        public string CP_Var1 { get; set; }
        public string CP_Var2 { get; set; }
        public string CP_Var3 { get; set; }
        public string CP_Var4 { get; set; }
        public string CP_Var5 { get; set; }
        public string CP_Var6 { get; set; }
        public string CP_Var7 { get; set; }
        public string CP_Var8 { get; set; }
        public string CP_Var9 { get; set; }
        public string CP_Var10 { get; set; }
    }
}
