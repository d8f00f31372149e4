extern alias ServiceModelWeb;

using System.Collections.Generic;
using System.Net.Http;
using System.ServiceModel;
using ServiceModelWeb::System.ServiceModel.Web;

namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// The web agent's REST calls (query-string parameters, JSON answers), at
    /// http://localhost:wcfHttpPort/ClientInstallationService/OperationName?parameter=value.
    /// </summary>
    [ServiceContract]
    public interface IClientInstallationService
    {
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        ServiceVersionResult GetServiceVersion();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        string GetComponentsUpdateStatus();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        bool IsServiceRunning();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        bool IsUpdateDownloaded();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        HttpResponseMessage SetServerRemoteParameters(string serverRemoteUri, string signedServerRemoteUri, string checkUpdatesInterval);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        DownloadUpdatesResult DownloadUpdates();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        bool CopyServiceMsiToLocalDownloads(string msiName);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        HttpResponseMessage DownloadAndInstallServiceSelfUpdate(string serverRemoteUri, string signedServerRemoteUri, string checkUpdatesInterval, string justDownloadedAndStarted);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        HttpResponseMessage DownloadAndInstallComponentUpdates(string serverRemoteUri, string signedServerRemoteUri, string checkUpdatesInterval);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        void DownloadCertificate(string CertificateFilePath, string CertificateFileName, string CertificateDate);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        void DownloadCertificateWithoutCachingMechanism(string CertificateFilePath, string CertificateFileName);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        void InstallServiceSelfUpdate();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        List<string> InstallComponentsUpdates(string keepLegacyProduct);

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json)]
        void LogWebAgent(string text);
    }
}
