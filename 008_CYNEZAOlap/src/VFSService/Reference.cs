/*
 * Calls the server's folder-and-file store over SOAP, one method per remote operation. Each method
 * packs its arguments, in declared order, into an object array and passes it to Invoke with the
 * operation name, then casts the first element of the returned array to its result type. The
 * constructor sets no Url, so one must be assigned before the first call. Reading and creating
 * calls return a DataSet whose tables the server defines, delete and rename return the server's
 * boolean, and SaveFile returns nothing, so only an exception shows that it failed.
 */
#pragma warning disable 1591

namespace CYNEZA.Olap.VFSService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <summary>
    /// Client proxy of the server's virtual file store (VFSService.asmx): folders and the files saved
    /// in them. The callers set Url from the Elralia server option before any call.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="VFSServiceSoap", Namespace="http://tempuri.org/")]
    public partial class VFSService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public VFSService() {
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetFolderChildren", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetFolderChildren(System.Guid folderId) {
            // Invoke serializes the arguments as wrapped document-literal SOAP, as the attribute
            // above declares, and throws on a SOAP fault or transport error; results[0] holds the
            // deserialized return value.
            object[] results = this.Invoke("GetFolderChildren", new object[] {
                        folderId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetFolderItems", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetFolderItems(System.Guid folderId) {
            // Same call pattern as GetFolderChildren; the two differ only in the operation they
            // name.
            object[] results = this.Invoke("GetFolderItems", new object[] {
                        folderId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CreateFolder", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet CreateFolder(System.Guid parentId) {
            // Only the parent's id is sent and no name, so the new folder's name is left to the
            // server or to a later RenameFolder call.
            object[] results = this.Invoke("CreateFolder", new object[] {
                        parentId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DeleteFolder", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DeleteFolder(System.Guid folderId) {
            // A false result is the server's own answer and raises no exception; unboxing to bool
            // throws if the response carries no value.
            object[] results = this.Invoke("DeleteFolder", new object[] {
                        folderId});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RenameFolder", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool RenameFolder(System.Guid folderId, string name) {
            // The array order, folderId then name, must match the operation's parameter order,
            // because Invoke maps arguments to parameters by position.
            object[] results = this.Invoke("RenameFolder", new object[] {
                        folderId,
                        name});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/SaveFile", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SaveFile(System.Guid folderId, string name, string xml, string fileType) {
            // The returned array is discarded because the operation has no result; the content
            // travels as one string in xml, together with its fileType.
            this.Invoke("SaveFile", new object[] {
                        folderId,
                        name,
                        xml,
                        fileType});
        }
    }
}
