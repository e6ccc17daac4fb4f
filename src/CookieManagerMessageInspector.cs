/*
 * A WCF client message inspector that carries a session cookie: each reply's Set-Cookie header is
 * kept and written as the Cookie header of every later request that passes through the same
 * inspector instance.
 */
using System;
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
                // A reply without Set-Cookie keeps the cookie held so far.
                this.sharedCookie = ((HttpResponseMessageProperty)property).Headers["Set-Cookie"] ?? this.sharedCookie;
            }
        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            object property;
            // Until a reply has set a cookie, requests pass unchanged.
            if (this.sharedCookie != null)
            {
                if (!request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out property))
                {
                    // The request may not yet carry an HTTP property, so one is created to hold
                    // the header.
                    request.Properties[HttpRequestMessageProperty.Name] = property = new HttpRequestMessageProperty();
                }
                ((HttpRequestMessageProperty)property).Headers["Cookie"] = this.sharedCookie;
            }
            return null;
        }
    }
}
