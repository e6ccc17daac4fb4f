using System.Net;
using System.ServiceModel.Channels;
using Xunit;

namespace ValteDex.Tests
{
    public class CookieManagerMessageInspectorTests
    {
        [Fact]
        public void SendsNoCookieBeforeAReplySetsOneThenSendsIt()
        {
            CookieManagerMessageInspector inspector = new CookieManagerMessageInspector();
            Message request = Message.CreateMessage(MessageVersion.Soap11, "Call");
            inspector.BeforeSendRequest(ref request, null);
            Assert.False(request.Properties.ContainsKey(HttpRequestMessageProperty.Name));

            Message reply = Message.CreateMessage(MessageVersion.Soap11, "Reply");
            HttpResponseMessageProperty response = new HttpResponseMessageProperty();
            response.Headers[HttpResponseHeader.SetCookie] = "session=42";
            reply.Properties.Add(HttpResponseMessageProperty.Name, response);
            inspector.AfterReceiveReply(ref reply, null);

            request = Message.CreateMessage(MessageVersion.Soap11, "Call");
            inspector.BeforeSendRequest(ref request, null);
            HttpRequestMessageProperty sent = (HttpRequestMessageProperty)request.Properties[HttpRequestMessageProperty.Name];
            Assert.Equal("session=42", sent.Headers[HttpRequestHeader.Cookie]);
        }
    }
}
