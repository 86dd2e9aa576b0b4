/*
 * Decides whether the article, product and loop-execution features may be used, based on whether
 * `LicenseManager.Instance` reports activation. Each check returns a `FeatureCheckResult` carrying
 * `Allowed` and a user-facing `Message`. Every check calls `IsActivated` first. When the license
 * is not activated, the article and product checks compare a count against a limit of one, and
 * they count through the category APIs when the caller passes no count. Read failures are
 * swallowed: activation reads as false, the license as null and counts as 0.
 * `ShowLicenseLimitMessage` asks a Yes/No question and, on Yes, opens the license form modally.
 */
using System;
using MyChrom.Entity.LicenseSystem;

namespace MyChrom.Tool.LicenseSystem
{
    /// <summary>
    /// 功能授权检查器（静态方法，直接调用）
    /// 注意：此类是静态类，直接通过 FeatureLicenseChecker.IsActivated() 调用
    /// </summary>
    public static class FeatureLicenseChecker
    {
        /// <summary>
        /// 检查是否已激活授权
        /// </summary>
        public static bool IsActivated()
        {
            // Any exception while reading the singleton is treated as "not activated", so callers
            // never receive license errors from this check.
            try
            {
                var manager = LicenseManager.Instance;
                // A missing manager instance also counts as not activated.
                return manager != null && manager.IsActivated;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取当前授权信息
        /// </summary>
        public static LicenseInfo GetCurrentLicense()
        {
            try
            {
                // The null-conditional returns null when there is no manager instance.
                return LicenseManager.Instance?.CurrentLicense;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 获取文章总数
        /// </summary>
        public static int GetTotalArticleCount()
        {
            try
            {
                int totalCount = 0;
                // Walks every category and then each of its subcategories, summing the article
                // count for each pair. For example, category A with subcategories holding 2 and 0
                // articles, plus category B with one subcategory holding 1, gives 3.
                var categories = MyChrom.Entity.ArticleApi.GetAllCategories(null);
                
                foreach (var category in categories)
                {
                    var subcategories = MyChrom.Entity.ArticleApi.GetCategoriesByCategory(category, null);
                    foreach (var subcategory in subcategories)
                    {
                        totalCount += MyChrom.Entity.ArticleApi.GetArticleCount(category, subcategory, null);
                    }
                }
                
                return totalCount;
            }
            catch
            {
                // An exception from any API call discards the partial sum and reports 0.
                return 0;
            }
        }

        /// <summary>
        /// 检查是否可以添加文章
        /// 未授权用户只能添加1个文章
        /// </summary>
        public static FeatureCheckResult CanAddArticle(int currentArticleCount = -1)
        {
            // 如果已激活授权，允许添加
            if (IsActivated())
            {
                return new FeatureCheckResult { Allowed = true, Message = string.Empty };
            }

            // 如果没有传入当前文章数量，则从数据资料库获取
            if (currentArticleCount < 0)
            {
                // A negative value means "not supplied", so the default -1 triggers a full count.
                // A caller passing 0 skips the lookup entirely.
                currentArticleCount = GetTotalArticleCount();
            }

            // 未授权用户最多只能有1个文章
            if (currentArticleCount >= 1)
            {
                // With a limit of one, an existing count of 0 allows the add and 1 or more refuses
                // it. A count that failed to load arrives here as 0, so the add is allowed.
                return new FeatureCheckResult
                {
                    Allowed = false,
                    Message = "未授权用户最多只能添加1个文章。\n\n请激活授权以使用完整功能。"
                };
            }

            // Reached only when the license is not activated and the count is 0.
            return new FeatureCheckResult { Allowed = true, Message = string.Empty };
        }

        /// <summary>
        /// 获取文章数量限制说明
        /// </summary>
        public static string GetArticleLimitMessage()
        {
            // Returns only descriptive text and never reads the article count.
            if (IsActivated())
            {
                return "已激活授权，可无限制添加文章";
            }
            return "未授权用户最多只能添加1个文章";
        }

        /// <summary>
        /// 获取产品总数
        /// </summary>
        public static int GetTotalProductCount()
        {
            try
            {
                int totalCount = 0;
                // Products are counted per category only, with no subcategory level as articles
                // have. A null list from `GetProductsByCategory` adds 0.
                var categories = MyChrom.Entity.产品Api.GetAllCategories(null);
                
                foreach (var category in categories)
                {
                    var products = MyChrom.Entity.产品Api.GetProductsByCategory(category, null);
                    totalCount += products?.Count ?? 0;
                }
                
                return totalCount;
            }
            catch
            {
                // As with articles, any failure yields 0, which the product check treats as room
                // for one more.
                return 0;
            }
        }

        /// <summary>
        /// 检查是否可以添加产品
        /// 未授权用户只能添加1个产品
        /// </summary>
        public static FeatureCheckResult CanAddProduct(int currentProductCount = -1)
        {
            // 如果已激活授权，允许添加
            if (IsActivated())
            {
                return new FeatureCheckResult { Allowed = true, Message = string.Empty };
            }

            // 如果没有传入当前产品数量，则从数据资料库获取
            if (currentProductCount < 0)
            {
                // Same rule as for articles: a negative argument means "count it now", and 0 skips
                // the lookup.
                currentProductCount = GetTotalProductCount();
            }

            // 未授权用户最多只能有1个产品
            if (currentProductCount >= 1)
            {
                // Refuses once one product exists, for example when the count is 1 or more.
                return new FeatureCheckResult
                {
                    Allowed = false,
                    Message = "未授权用户最多只能添加1个产品。\n\n请激活授权以使用完整功能。"
                };
            }

            // Reached only when the license is not activated and no product exists.
            return new FeatureCheckResult { Allowed = true, Message = string.Empty };
        }

        /// <summary>
        /// 获取产品数量限制说明
        /// </summary>
        public static string GetProductLimitMessage()
        {
            if (IsActivated())
            {
                return "已激活授权，可无限制添加产品";
            }
            return "未授权用户最多只能添加1个产品";
        }

        /// <summary>
        /// 检查是否可以执行循环执行功能
        /// 未授权用户不允许执行循环执行
        /// </summary>
        public static FeatureCheckResult CanUseLoopExecution()
        {
            // 如果已激活授权，允许使用循环执行
            if (IsActivated())
            {
                // Loop execution has no count-based allowance: unactivated users are always
                // refused.
                return new FeatureCheckResult { Allowed = true, Message = string.Empty };
            }

            // 未授权用户不允许使用循环执行
            return new FeatureCheckResult
            {
                Allowed = false,
                Message = "循环执行功能需要激活授权后才能使用。\n\n未授权用户只能使用单次执行功能。\n\n请激活授权以使用完整功能。"
            };
        }

        /// <summary>
        /// 获取循环执行限制说明
        /// </summary>
        public static string GetLoopExecutionLimitMessage()
        {
            // Text only; this is the same activation test as `CanUseLoopExecution`.
            if (IsActivated())
            {
                return "已激活授权，可使用循环执行功能";
            }
            return "未授权用户不能使用循环执行功能";
        }

        /// <summary>
        /// 显示授权提示信息
        /// </summary>
        public static void ShowLicenseMessage(string message, string title = "授权提示")
        {
            // Blocks until the user closes the dialog, which offers OK only.
            System.Windows.Forms.MessageBox.Show(
                message,
                title,
                System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Information);
        }

        /// <summary>
        /// 显示授权限制对话框
        /// </summary>
        public static void ShowLicenseLimitMessage(string limitMessage)
        {
            // Appends an activation question to the supplied limit text, so callers pass only the
            // reason, such as a `FeatureCheckResult.Message`.
            var result = System.Windows.Forms.MessageBox.Show(
                limitMessage + "\n\n是否前往激活授权？",
                "授权限制",
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Warning);

            if (result == System.Windows.Forms.DialogResult.Yes)
            {
                // 打开授权管理窗口
                try
                {
                    // The form receives the current singleton, and the `using` block disposes it
                    // after the modal dialog closes.
                    using (var form = new MyChrom.Plugins.LicenseManagement.LicenseForm(LicenseManager.Instance))
                    {
                        form.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    // Failures while constructing or showing the form are reported in an error box
                    // instead of propagating to the caller.
                    System.Windows.Forms.MessageBox.Show(
                        "打开授权管理窗口失败：" + ex.Message,
                        "错误",
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }
    }

    /// <summary>
    /// 功能授权检查结果
    /// </summary>
    public class FeatureCheckResult
    {
        /// <summary>
        /// 是否允许操作
        /// </summary>
        public bool Allowed { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public string Message { get; set; }
    }
}
