namespace 网页自动化助手.Entity
{
    /// <summary>
    /// 键值参数
    /// </summary>
    public class Arges
    {
        public Arges(string key, string val)
        {
            Key = key;
            Val = val;
        }

        public string Key { get; set; }
        public string Val { get; set; }
    }
}
