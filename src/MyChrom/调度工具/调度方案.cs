using System;
using System.Collections.Generic;
using 网页自动化助手.动作;
using 网页自动化助手.浏览器指纹;
using 网页自动化助手.代理IP;
using Newtonsoft.Json;

namespace MyChrom.调度工具
{
    /// <summary>
    /// 脚本配置 - 保存选脚本面板的选择结果
    /// </summary>
    public class 脚本配置
    {
        public string 一级分类 { get; set; } = "";
        public string 二级分类 { get; set; } = "";
        public string 项目名称 { get; set; } = "";

        /// <summary>
        /// Only the project name decides validity; the categories may be empty.
        /// </summary>
        public bool 有效 => !string.IsNullOrEmpty(项目名称);

        public override string ToString()
        {
            if (!有效) return "（未选择）";
            return $"{一级分类}/{二级分类}/{项目名称}";
        }
    }

    /// <summary>
    /// 产品配置 - 保存选产品面板的选择结果
    /// </summary>
    public class 产品配置
    {
        public string 产品分类 { get; set; } = "";
        public string 产品名称 { get; set; } = "";

        public bool 有效 => !string.IsNullOrEmpty(产品名称);

        public override string ToString()
        {
            if (!有效) return "（未选择）";
            return $"{产品分类}/{产品名称}";
        }
    }

    /// <summary>
    /// 文章配置 - 保存写文章面板的选择结果
    /// </summary>
    public class 文章配置
    {
        public string 一级分类 { get; set; } = "";
        public string 二级分类 { get; set; } = "";

        /// <summary>
        /// Both category levels are required, unlike the script and product settings.
        /// </summary>
        public bool 有效 => !string.IsNullOrEmpty(一级分类) && !string.IsNullOrEmpty(二级分类);

        public override string ToString()
        {
            if (!有效) return "（未选择）";
            return $"{一级分类}/{二级分类}";
        }
    }

    /// <summary>
    /// 缓存配置 - 保存缓存选择结果
    /// </summary>
    public class 缓存配置
    {
        public string 缓存名称 { get; set; } = "";

        /// <summary>
        /// An empty name means the default cache is used.
        /// </summary>
        public bool 使用独立缓存 => !string.IsNullOrEmpty(缓存名称);

        public override string ToString()
        {
            if (!使用独立缓存) return "（默认缓存）";
            return 缓存名称;
        }
    }

    /// <summary>
    /// 调度任务 - 保存一个完整的调度任务
    /// </summary>
    public class 调度任务
    {
        /// <summary>
        /// 任务ID（GUID）
        /// </summary>
        public string 任务ID { get; set; } = Guid.NewGuid().ToString("N");

        /// <summary>
        /// 任务名称
        /// </summary>
        public string 任务名称 { get; set; } = "";

        /// <summary>
        /// 是否启用（未启用则跳过，保留配置便于下次直接执行）
        /// </summary>
        public bool 已启用 { get; set; } = true;

        // ==================== 四大核心选项 ====================

        /// <summary>
        /// 脚本配置
        /// </summary>
        public 脚本配置 脚本 { get; set; } = new 脚本配置();

        /// <summary>
        /// 缓存配置（可选）
        /// </summary>
        public 缓存配置 缓存 { get; set; } = new 缓存配置();

        /// <summary>
        /// 代理配置（可选，null 表示未配置）
        /// </summary>
        public ProxyInfo 代理 { get; set; }

        /// <summary>
        /// 指纹配置（可选，null 表示未配置）
        /// </summary>
        public 指纹配置 指纹 { get; set; }

        // ==================== 执行选项 ====================

        /// <summary>
        /// 执行数量
        /// </summary>
        public int 执行数量 { get; set; } = 1;

        // ==================== 依赖选项 ====================

        /// <summary>
        /// 产品配置（可选）
        /// </summary>
        public 产品配置 产品 { get; set; }

        /// <summary>
        /// 文章配置（可选）
        /// </summary>
        public 文章配置 文章 { get; set; }

        // ==================== 运行时状态（JsonIgnore） ====================

        /// <summary>
        /// 任务执行器实例（停止执行时需要）
        /// </summary>
        [JsonIgnore]
        public 执行器 执行器实例 { get; set; }

        /// <summary>
        /// 当前运行状态
        /// </summary>
        [JsonIgnore]
        public string 运行状态 { get; set; } = "等待";

        /// <summary>
        /// 进度文字
        /// </summary>
        [JsonIgnore]
        public string 进度文字 { get; set; } = "";

        /// <summary>
        /// 是否正在执行中
        /// </summary>
        [JsonIgnore]
        public bool 正在执行中 { get; set; }
    }

    /// <summary>
    /// 调度方案 - 保存一组调度任务，存储到 Data/调度任务/
    /// </summary>
    public class 调度方案
    {
        /// <summary>
        /// 方案名称
        /// </summary>
        public string 方案名称 { get; set; } = "默认方案";

        /// <summary>
        /// 任务列表
        /// </summary>
        public List<调度任务> 任务列表 { get; set; } = new List<调度任务>();
    }
}
