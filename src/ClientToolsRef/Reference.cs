/*
 * WCF client for a SOAP contract that declares no operations.
 */
using System;
using System.ServiceModel;

namespace ValteDex.ClientToolsRef
{
    [ServiceContract(ConfigurationName = "ClientToolsRef.ClientToolsSoap")]
    public interface ClientToolsSoap
    {
    }

    public class ClientToolsSoapClient : ClientBase<ClientToolsSoap>, ClientToolsSoap
    {
        /// <summary>
        /// The endpoint configuration named here supplies binding and behaviors, and remoteAddress
        /// overrides its address.
        /// </summary>
        public ClientToolsSoapClient(String endpointConfigurationName, EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }
    }
}
