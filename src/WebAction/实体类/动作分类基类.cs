/*
 * Gives each action category an abstract base that fixes the 动作分类 string and sets a default delay
 * after a step. A concrete action picks its category by deriving from one of these bases. The
 * delays match the fallback table in 动作基类.延时ms, so a step gets the same default whether it was set
 * here or derived there.
 */
using System.Windows.Forms;
using WebAction.ActionForm;
using WebAction.右键菜单;

namespace WebAction.实体类
{
    public abstract class 鼠标操作基类 : 动作基类
    {
        public override string 动作分类 => "鼠标操作";

        public 鼠标操作基类()
        {
            // This runs after the base field initializer has set _延时ms to -1, so the category
            // value replaces the "not set" sentinel at construction.
            this.延时ms = 800;
        }
    }

    public abstract class 数据输入基类 : 动作基类
    {
        public override string 动作分类 => "数据输入";

        public 数据输入基类()
        {
            this.延时ms = 1200;
        }
    }

    public abstract class 数据获取基类 : 动作基类
    {
        public override string 动作分类 => "数据获取";

        public 数据获取基类()
        {
            this.延时ms = 2000;
        }
    }

    public abstract class 表单控件基类 : 动作基类
    {
        public override string 动作分类 => "表单控件";

        public 表单控件基类()
        {
            this.延时ms = 1500;
        }
    }

    public abstract class 弹窗处理基类 : 动作基类
    {
        public override string 动作分类 => "弹窗处理";

        public 弹窗处理基类()
        {
            this.延时ms = 1000;
        }
    }

    public abstract class 元素状态检查基类 : 动作基类
    {
        public override string 动作分类 => "元素状态检查";

        public 元素状态检查基类()
        {
            this.延时ms = 2000;
        }
    }

    public abstract class 网络请求基类 : 动作基类
    {
        public override string 动作分类 => "网络请求";

        public 网络请求基类()
        {
            this.延时ms = 3000;
        }
    }

    public abstract class 页面操作基类 : 动作基类
    {
        public override string 动作分类 => "页面操作";

        public 页面操作基类()
        {
            this.延时ms = 2500;
        }
    }

    public abstract class 系统操作基类 : 动作基类
    {
        public override string 动作分类 => "系统操作";

        public 系统操作基类()
        {
            this.延时ms = 3000;
        }
    }
}
