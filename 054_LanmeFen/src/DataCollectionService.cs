using System;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace LanmeFen
{
    /// <summary>
    /// Client proxy of the data-collection web service. The service address is the setting
    /// CYDATATOOL_SERVICE_URL (an environment variable, like CYDATATOOL_DISABLE); while it is
    /// unset no upload is made and the spooled files stay for a later pass.
    /// </summary>
    [WebServiceBinding(Name = "DataCollectionServiceSoap", Namespace = DataCollectionService.SERVICE_NAMESPACE)]
    internal class DataCollectionService : SoapHttpClientProtocol
    {
        internal const string SERVICE_NAMESPACE = "http://tempuri.org/";
        internal const string ENV_SERVICE_URL = "CYDATATOOL_SERVICE_URL";

        [SoapDocumentMethod(SERVICE_NAMESPACE + "doInsertCollectionData", RequestNamespace = SERVICE_NAMESPACE,
            ResponseNamespace = SERVICE_NAMESPACE, Use = System.Web.Services.Description.SoapBindingUse.Literal,
            ParameterStyle = SoapParameterStyle.Wrapped)]
        public void doInsertCollectionData(string key, string fileName, [System.Xml.Serialization.XmlElement(DataType = "base64Binary")] byte[] data)
        {
            string url = Environment.GetEnvironmentVariable(ENV_SERVICE_URL);
            if (String.IsNullOrEmpty(url))
            {
                throw new InvalidOperationException(ENV_SERVICE_URL + " is not set");
            }
            this.Url = url;
            this.Invoke("doInsertCollectionData", new object[] { key, fileName, data });
        }
    }
}
