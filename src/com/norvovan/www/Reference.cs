namespace service_Manage.com.norvovan.www {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="Service1Soap", Namespace="http://tempuri.org/")]
    public partial class Service1 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public Service1() {
            this.Url = global::service_Manage.Properties.Settings.Default.service_Manage_com_norvovan_www_Service1;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Get_UserCloudServers", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public os_CloudServer Get_UserCloudServers(string cardNum, string passWord, ref string Err) {
            object[] results = this.Invoke("Get_UserCloudServers", new object[] {
                        cardNum,
                        passWord,
                        Err});
            Err = ((string)(results[1]));
            return ((os_CloudServer)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class os_CloudServer {
        
        private o_CloudServer[] objsField;
        
        /// <remarks/>
        public o_CloudServer[] objs {
            get {
                return this.objsField;
            }
            set {
                this.objsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class o_CloudServer {
        
        private int 备份方案IDField;
        
        private int 自动编号IDField;
        
        private int 是否开启Field;
        
        private string FTP账号Field;
        
        private string 备份服务器IPField;
        
        private string 备注Field;
        
        private string 密码Field;
        
        /// <remarks/>
        public int 备份方案ID {
            get {
                return this.备份方案IDField;
            }
            set {
                this.备份方案IDField = value;
            }
        }
        
        /// <remarks/>
        public int 自动编号ID {
            get {
                return this.自动编号IDField;
            }
            set {
                this.自动编号IDField = value;
            }
        }
        
        /// <remarks/>
        public int 是否开启 {
            get {
                return this.是否开启Field;
            }
            set {
                this.是否开启Field = value;
            }
        }
        
        /// <remarks/>
        public string FTP账号 {
            get {
                return this.FTP账号Field;
            }
            set {
                this.FTP账号Field = value;
            }
        }
        
        /// <remarks/>
        public string 备份服务器IP {
            get {
                return this.备份服务器IPField;
            }
            set {
                this.备份服务器IPField = value;
            }
        }
        
        /// <remarks/>
        public string 备注 {
            get {
                return this.备注Field;
            }
            set {
                this.备注Field = value;
            }
        }
        
        /// <remarks/>
        public string 密码 {
            get {
                return this.密码Field;
            }
            set {
                this.密码Field = value;
            }
        }
    }
}
