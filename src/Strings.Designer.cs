namespace Acolhe_bioregistration {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Acolhe_bioregistration.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reconehcimento incorreto, tente novamente.
        /// </summary>
        internal static string BiometricErrorFalso {
            get {
                return ResourceManager.GetString("BiometricErrorFalso", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Um movimento brusco na leitura da digital, tente novamente.
        /// </summary>
        internal static string BiometricErrorMovimento {
            get {
                return ResourceManager.GetString("BiometricErrorMovimento", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Problema na qualidade da imagem, limpe o dedo e tente novamente.
        /// </summary>
        internal static string BiometricErrorQualidadeFalso {
            get {
                return ResourceManager.GetString("BiometricErrorQualidadeFalso", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coloque o dedo no leitor biométrico. Tente novamente quando a barra de progresso acabar..
        /// </summary>
        internal static string BiometricErrorSemDedo {
            get {
                return ResourceManager.GetString("BiometricErrorSemDedo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Posicione o dedo corretamente.
        /// </summary>
        internal static string BiometricPlaceFinger {
            get {
                return ResourceManager.GetString("BiometricPlaceFinger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Erro.
        /// </summary>
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Você tem um sync que não foi enviado para o sistema remoto e não pode aparecer. As informações de cadastro offline dos acolhidos foram atualizadas. Deseja tentar enviar as informações novamente? 
        ///
        ///OK -&gt; Manter sync e tentar enviar para o host
        ///NÃO -&gt; Descartar o sync e atualizar o app com o Host..
        /// </summary>
        internal static string ErrorAlreadySynced {
            get {
                return ResourceManager.GetString("ErrorAlreadySynced", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Esta digital ja foi cadastrada.
        /// </summary>
        internal static string FingerprintAlreadyRegistered {
            get {
                return ResourceManager.GetString("FingerprintAlreadyRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital nao reconhecida!.
        /// </summary>
        internal static string FingerprintNotRecognized {
            get {
                return ResourceManager.GetString("FingerprintNotRecognized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Digital cadastrada!.
        /// </summary>
        internal static string FingerprintRegistered {
            get {
                return ResourceManager.GetString("FingerprintRegistered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to http://localhost:1234/.
        /// </summary>
        internal static string HostnameDefault {
            get {
                return ResourceManager.GetString("HostnameDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login cancelado, _ou o código do usuário não existe no sistema_. O sistema vai aceitar seu código de técnico no modo offline..
        /// </summary>
        internal static string LoginCancel {
            get {
                return ResourceManager.GetString("LoginCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fracasso de login. Este computador não pode conectar ao site pela intranet. O modo de cadastro offline será usado..
        /// </summary>
        internal static string LoginErrorCannotConnect {
            get {
                return ResourceManager.GetString("LoginErrorCannotConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fracasso de login. Problema ao cadastrar o seu código remotamente. Aparentemente esse computamdor não está conectado na intranet. O modo de cadastro offline será usado..
        /// </summary>
        internal static string LoginErrorConnect {
            get {
                return ResourceManager.GetString("LoginErrorConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Usuário ou senha incorretos, ou usuário sem cadastro. O sistema vai aceitar seu código de técnico no modo offline..
        /// </summary>
        internal static string LoginErrorUserPass {
            get {
                return ResourceManager.GetString("LoginErrorUserPass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string LoginOK {
            get {
                return ResourceManager.GetString("LoginOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Senha:.
        /// </summary>
        internal static string LoginPassword {
            get {
                return ResourceManager.GetString("LoginPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login feito com sucesso. O sistema remoto reconheceu este termista, o que implica que todo o sistema ira funcionar adequadamente. 
        ///
        ///A primeira vez após o login o sistema pode ficar um pouco mais lento.
        ///
        ///_O termista cadastrado remotamente não vai poder fazer cadastros offline._.
        /// </summary>
        internal static string LoginSuccess {
            get {
                return ResourceManager.GetString("LoginSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Código:.
        /// </summary>
        internal static string LoginUser {
            get {
                return ResourceManager.GetString("LoginUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Por favor conecte o leitor UareU na porta USB do aparelho.
        /// </summary>
        internal static string ReaderNotConnected {
            get {
                return ResourceManager.GetString("ReaderNotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lembrar.
        /// </summary>
        internal static string SettingsAdd {
            get {
                return ResourceManager.GetString("SettingsAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///URL do site:
        ///Caso seja difenrente da url padrão, avise ao responsável pelo sistema.
        /// </summary>
        internal static string SettingsAddress {
            get {
                return ResourceManager.GetString("SettingsAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Endereço:.
        /// </summary>
        internal static string SettingsAddressLabel {
            get {
                return ResourceManager.GetString("SettingsAddressLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelar.
        /// </summary>
        internal static string SettingsCancel {
            get {
                return ResourceManager.GetString("SettingsCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HTTPS.
        /// </summary>
        internal static string SettingsHTTPS {
            get {
                return ResourceManager.GetString("SettingsHTTPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string SettingsOK {
            get {
                return ResourceManager.GetString("SettingsOK", resourceCulture);
            }
        }
    }
}
