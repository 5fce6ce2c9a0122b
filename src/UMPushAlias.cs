using UnityEngine;
using System;

/// <summary>
/// Alias type names kept as string constants. None holds the text "NONE", not a null reference.
/// </summary>
public class UMPushAlias
{
    /// <summary>
    /// 新浪微博 
    /// </summary>
    public const String Sina = "SINA_WEIBO";

    /// <summary>
    /// 腾讯微博 
    /// </summary>
    public const String Tencent = "TENCENT_WEIBO";

    /// <summary>
    /// 手机腾讯QQ 
    /// </summary>
    public const String QQ = "QQ";

    /// <summary>
    /// 微信
    /// </summary>
    public const String WeiXin = "WEIXIN";
   
    /// <summary>
    /// 百度
    /// </summary>
    public const String Baidu = "BAIDU";

    /// <summary>
    /// 人人网
    /// </summary>
    public const String RenRen = "RENREN";

    /// <summary>
    /// 开心网 
    /// </summary>
    public const String Kaixin = "KAIXIN";
    
    /// <summary>
    ///豆瓣网 
    /// </summary>
    public const String Douban = "DOUBAN";
    
    /// <summary>
    /// facebook
    /// </summary>
    public const String Facebook = "FACEBOOK";
    
    /// <summary>
    /// twitter 
    /// </summary>
    public const String Twitter = "TWITTER";

    /// <summary>
    /// null
    /// </summary>
    public const String None = "NONE";

   
}
