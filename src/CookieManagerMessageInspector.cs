using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace ValteDex
{
    // Keeps the cookie that a reply sets and sends it with each later request.
    public class CookieManagerMessageInspector : IClientMessageInspector
    {
        private String sharedCookie;

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
            object property;
            if (reply.Properties.TryGetValue(HttpResponseMessageProperty.Name, out property))
            {
                String cookie = ((HttpResponseMessageProperty)property).Headers[HttpResponseHeader.SetCookie];
                if (!String.IsNullOrEmpty(cookie))
                {
                    this.sharedCookie = cookie;
                }
            }
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            if (this.sharedCookie == null)
            {
                return null;
            }
            object property;
            if (!request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
            {
                property = new HttpRequestMessageProperty();
                request.Properties.Add(HttpRequestMessageProperty.Name, property);
            }
            ((HttpRequestMessageProperty)property).Headers[HttpRequestHeader.Cookie] = this.sharedCookie;
            return null;
        }
    }
}
