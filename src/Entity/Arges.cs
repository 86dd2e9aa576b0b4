namespace 网页自动化助手.Entity
{
    /// <summary>
    /// 一对正则捕获值（键、值），允许重复的键
    /// </summary>
    public class Arges
    {
        public Arges(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }
        public string Value { get; }
    }
}
