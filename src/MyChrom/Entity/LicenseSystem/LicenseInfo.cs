using System;

namespace MyChrom.Entity.LicenseSystem
{
    /// <summary>
    /// 登录结果
    /// </summary>
    public class LoginResult
    {
        public int UserId { get; set; }
        public string Username { get; set; }
        public string UserRole { get; set; }
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public DateTime TokenExpireTime { get; set; }
    }

    /// <summary>
    /// 授权信息（本地缓存与接口返回共用）：登录信息加授权状态
    /// </summary>
    public class LicenseInfo : LoginResult
    {
        public string LicenseKey { get; set; }
        public int Status { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string MachineCode { get; set; }

        public bool IsExpired => EndDate < DateTime.Now;
    }

    /// <summary>
    /// 接口统一响应
    /// </summary>
    public class ApiResponse<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
    }
}
