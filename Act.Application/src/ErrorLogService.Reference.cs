/*
 * Client proxy for a SOAP web service with one operation, LogError, which sends a single string.
 * The constructor fixes the endpoint, and the operation can be called synchronously or through the
 * BeginLogError and EndLogError pair.
 */
using System.Diagnostics;
using System.Web.Services;
using System.ComponentModel;
using System.Web.Services.Protocols;
using System;
using System.Xml.Serialization;


[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.Web.Services.WebServiceBindingAttribute(Name="ErrorLogServiceSoap", Namespace="http://errorlog.example")]
public class ErrorLogService : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    public ErrorLogService() {
        this.Url = "http://errorlog.example/LogService/ErrorLogService.asmx";
    }
    
    [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://errorlog.example/LogError", RequestNamespace="http://errorlog.example", ResponseNamespace="http://errorlog.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public void LogError(string log) {
        this.Invoke("LogError", new object[] {
                    log});
    }
    
    /// <summary>
    /// Starts the call without blocking; the IAsyncResult it returns must be passed to EndLogError,
    /// which waits for completion and rethrows any failure.
    /// </summary>
    public System.IAsyncResult BeginLogError(string log, System.AsyncCallback callback, object asyncState) {
        return this.BeginInvoke("LogError", new object[] {
                    log}, callback, asyncState);
    }
    
    public void EndLogError(System.IAsyncResult asyncResult) {
        this.EndInvoke(asyncResult);
    }
}
