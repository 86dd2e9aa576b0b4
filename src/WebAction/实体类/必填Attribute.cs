/*
 * Marks a property as required; the attribute carries no data, only its presence.
 */
using System;
using WebAction.实体类.鼠标操作;
using WebAction.实体类.网络请求;

namespace WebAction.实体类;

[AttributeUsage(AttributeTargets.Property)]
public sealed class 必填Attribute : Attribute
{
    public 必填Attribute() { }
}
