using System;
using System.IO;
using System.Net;
using System.Text;

namespace B2BPoster.dll.Helper
{
    public class HttpResult
    {
        public HttpStatusCode StatusCode { get; set; }
        public string Html { get; set; }
    }

    public class HttpHelper
    {
        /// <summary>
        /// 以表单方式 POST，返回状态码与响应正文；连接失败时状态码为 0，正文为失败原因
        /// </summary>
        public static HttpResult HttpCodeCreate_post(string url, string postData)
        {
            var result = new HttpResult();
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Timeout = 15000;
                byte[] body = Encoding.UTF8.GetBytes(postData ?? string.Empty);
                request.ContentLength = body.Length;
                using (var stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (var response = (HttpWebResponse)request.GetResponse())
                    Read(response, result);
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                Read(response, result);
            }
            catch (Exception ex)
            {
                result.Html = ex.Message;
            }
            return result;
        }

        static void Read(HttpWebResponse response, HttpResult result)
        {
            result.StatusCode = response.StatusCode;
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                result.Html = reader.ReadToEnd();
        }
    }
}
