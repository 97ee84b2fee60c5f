using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Acolhe_bioregistration.Biometrics.Hardware
{
    /// <summary>
    /// Classe que fala com a biblioteca "ftrScanAPI.dll".
    /// </summary>
    internal class BiometricDeviceServiceImpl : IBiometricDeviceService, IDisposable
    {
        /// <summary>
        /// Zero means no device is open or it was already closed; every native call in this class
        /// runs only while it is non-zero.
        /// </summary>
        private IntPtr _device;
        /// <summary>
        /// Defaults to false, so captures light the red diode until SetDiodeIsGreen(true) is
        /// called.
        /// </summary>
        private bool _green;

        public BiometricDeviceServiceImpl()
        {
            // If no reader is attached the handle stays zero and the object stays usable, with
            // IsEnabled returning false and ExportBitMap returning null.
            this._device = BiometricDeviceServiceImpl.ftrScanOpenDevice();
            if (this._device != IntPtr.Zero)
            {
                // 0xff is 255, which switches both the green and red diodes on.
                BiometricDeviceServiceImpl.ftrScanSetDiodesStatus(this._device, 0xff, 0xff);
            }
        }

        public bool IsEnabled()
        {
            return (this._device != IntPtr.Zero);
        }

        /// <summary>
        /// Frees the native handle and switches the diodes off even if Dispose is never called.
        /// </summary>
        ~BiometricDeviceServiceImpl()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            // The handle is already released, so the finalizer would only repeat a no-op.
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (this._device != IntPtr.Zero)
            {
                // The diodes are switched off while the handle is still valid, because it cannot
                // be used after ftrScanCloseDevice.
                BiometricDeviceServiceImpl.ftrScanSetDiodesStatus(this._device, 0, 0);
                BiometricDeviceServiceImpl.ftrScanCloseDevice(this._device);
                // Zeroing the handle makes a second Dispose or the later finalizer skip the native
                // calls.
                this._device = IntPtr.Zero;
            }
        }

        [DllImport("ftrScanAPI.dll")]
        private static extern IntPtr ftrScanOpenDevice();

        [DllImport("ftrScanAPI.dll")]
        private static extern void ftrScanCloseDevice(IntPtr ftrHandle);

        /// <param name="byGreenDiodeStatus">
        ///     if the parameter: 
        ///         0   - green diode is off, 
        ///         255 - green diode is on
        /// </param>
        /// <param name="byRedDiodeStatus">
        ///     if the parameter: 
        ///         0   - red diode is off, 
        ///         255 - red diode is on
        /// </param>
        [DllImport("ftrScanAPI.dll")]
        private static extern bool ftrScanSetDiodesStatus(
            IntPtr ftrHandle,
            byte byGreenDiodeStatus,
            byte byRedDiodeStatus);

        [DllImport("ftrScanAPI.dll")]
        private static extern bool ftrScanGetImageSize(
            IntPtr ftrHandle,
            out _FTRSCAN_IMAGE_SIZE pImageSize);

        [DllImport("ftrScanAPI.dll", SetLastError = true)]
        private static extern bool ftrScanGetImage(
            IntPtr ftrHandle,
            int nDose,
            byte[] pBuffer);

        [DllImport("ftrScanAPI.dll", SetLastError = true)]
        private static extern bool ftrScanGetFuzzyImage(
            IntPtr ftrHandle,
            byte[] pBuffer);

        [DllImport("ftrScanAPI.dll", SetLastError = true)]
        private static extern bool ftrScanGetBacklightImage(
            IntPtr ftrHandle,
            byte[] pBuffer);

        [DllImport("ftrScanAPI.dll", SetLastError = true)]
        private static extern bool ftrScanGetDarkImage(
            IntPtr ftrHandle,
            byte[] pBuffer);

        [DllImport("ftrScanAPI.dll", SetLastError = true)]
        private static extern bool ftrScanGetColourImage(
            IntPtr ftrHandle,
            byte[] pDoubleSizeBuffer);

        [DllImport("ftrScanAPI.dll", SetLastError = true)]
        private static extern bool ftrScanGetSmallColourImage(
            IntPtr ftrHandle,
            byte[] pSmallBuffer);

        [DllImport("ftrScanAPI.dll", SetLastError = true)]
        private static extern bool ftrScanGetColorDarkImage(IntPtr ftrHandle, byte[] pDoubleSizeBuffer);

        /// <summary>
        /// SetLastError keeps the native error code so Marshal.GetLastWin32Error can read it after
        /// a failed frame capture.
        /// </summary>
        [DllImport("ftrScanAPI.dll", SetLastError = true)]
        private static extern bool ftrScanGetFrame(
            IntPtr ftrHandle,
            byte[] pBuffer,
            out _FTRSCAN_FRAME_PARAMETERS pFrameParameters);

        [DllImport("ftrScanAPI.dll")]
        private static extern int ftrGetBaseInterfaceNumber();

        /// <returns>True if a finger is detected, false otherwise</returns>
        [DllImport("ftrScanAPI.dll")]
        private static extern bool ftrScanIsFingerPresent(IntPtr ftrHandle, out _FTRSCAN_FRAME_PARAMETERS pFrameParameters);

        #region Scan Options

        [DllImport("ftrScanAPI.dll")]
        private static extern bool ftrScanSetOptions(IntPtr ftrHandle, Int32 dwMask, Int32 dwFlags);

        [DllImport("ftrScanAPI.dll")]
        private static extern bool ftrScanGetOptions(IntPtr ftrHandle, out IntPtr lpdwFlags);



        #endregion
        #region instances of structures for calling unmanaged functions

        /// <summary>
        /// Sequential layout must match the native structure, so fields must not be reordered,
        /// added or removed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct _FTRSCAN_FAKE_REPLICA_PARAMETERS
        {
            /// <summary>
            /// A bool field in a marshalled struct defaults to a 4-byte Win32 BOOL.
            /// </summary>
            bool bCalculated;
            int nCalculatedSum1;
            int nCalculatedSumFuzzy;
            int nCalculatedSumEmpty;
            int nCalculatedSum2;
            double dblCalculatedTremor;
            double dblCalculatedValue;
        }

        /// <summary>
        /// Passed by out reference to ftrScanIsFingerPresent and ftrScanGetFrame; the two nested
        /// structs are part of its native size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct _FTRSCAN_FRAME_PARAMETERS
        {
            int nContrastOnDose2;
            int nContrastOnDose4;
            int nDose;
            int nBrightnessOnDose1;
            int nBrightnessOnDose2;
            int nBrightnessOnDose3;
            int nBrightnessOnDose4;
            _FTRSCAN_FAKE_REPLICA_PARAMETERS FakeReplicaParams;
            _FTRSCAN_FAKE_REPLICA_PARAMETERS Reserved;
        }

        /// <summary>
        /// C# structs are sequential by default, so field order must still match the native
        /// structure.
        /// </summary>
        struct _FTRSCAN_IMAGE_SIZE
        {
            public int nWidth;
            public int nHeight;
            public int nImageSize;
        }
        #endregion
        #region Erro da Imgem 

        /// <summary>
        /// Error codes are offsets from this base: 0 empty frame, 1 moving finger, 2 no frame, 5
        /// fake source.
        /// </summary>
        private const int FTR_ERROR_BASE = 536870912;

        /// <summary>
        /// Error. There is an obstacle before the sensor, it cannot be moving.
        /// </summary>
        private const int FTR_ERROR_MOVABLE_FINGER = BiometricDeviceServiceImpl.FTR_ERROR_BASE + 1;

        /// <summary>
        /// There is no frame. Error image recorded fuzzy. This error occurs in cases when low quality image (only for fuzzy images), or if the function ftrScanGetImage () was called without first calling the function ftrScanIsFingerPresent ().
        /// </summary>
        private const int FTR_ERROR_NO_FRAME = BiometricDeviceServiceImpl.FTR_ERROR_BASE + 2;

        /// <summary>
        /// Error. A frame is detected. Fake source. This error occurs in cases indicated in the two previous mistakes, but in addition, it can be generated falsification of the imprint, for example, false fingerprint, gelatin impression, etc.
        /// </summary>
        private const int FTR_ERROR_FAKE_SOURCE = BiometricDeviceServiceImpl.FTR_ERROR_BASE + 5;

        /// <summary>
        /// Error. No error. There is empty frame
        /// </summary>
        private const int FTR_ERROR_EMPTY_FRAME = BiometricDeviceServiceImpl.FTR_ERROR_BASE + 0;

        #endregion


        /// <summary>
        /// Only stores the choice; the diode changes at the next ExportBitMap call.
        /// </summary>
        public void SetDiodeIsGreen(bool g)
        {
            this._green = g;
        }

        /// <summary>
        /// Null with a null error means no device, and null with a message means no finger or no
        /// size. A non-null bitmap can still carry an error. The caller owns the returned Bitmap.
        /// </summary>
        public Bitmap ExportBitMap(out string error)
        {
            error = null;
            if (_device == IntPtr.Zero) return null;

            //luz verde para esperar o dedo
            if(_green)
            {

                // Green on and red off; this is set before the finger check, so it stays lit even
                // when no finger is found.
                ftrScanSetDiodesStatus(this._device, 255, 0);
            }
            else
            {
                 // Red on and green off.
                 ftrScanSetDiodesStatus(this._device, 0, 255);
            }



            // Verificar se o dedo está presente
            /*Essa linha verifica se um dedo está presente no sensor. Ela utiliza a função ftrScanIsFingerPresent() da biblioteca ftrScanAPI.dll. 
             Essa função retorna um valor indicando se um dedo está presente ou não.*/
            /* Essa parte cria uma instância da estrutura _FTRSCAN_FRAME_PARAMETERS, que será usada para receber os parâmetros do quadro de imagem obtido do sensor.*/
            /* Caso o dedo não esteja presente, a função define uma mensagem de erro e retorna null, indicando que não foi possível obter a imagem do dedo.*/
            BiometricDeviceServiceImpl._FTRSCAN_FRAME_PARAMETERS frameParameters =  default(_FTRSCAN_FRAME_PARAMETERS);
            // Returns before any buffer is allocated, so no image is read until a finger is
            // present.
            if (!ftrScanIsFingerPresent(this._device, out frameParameters))
            {
                error = Strings.BiometricPlaceFinger;
                return null; // place you finger 
            }
            /* Essa parte obtém o tamanho da imagem do sensor. 
               Ela cria uma instância da estrutura _FTRSCAN_IMAGE_SIZE e chama a função ftrScanGetImageSize() da biblioteca ftrScanAPI.dll,
               passando o identificador do dispositivo e a instância da estrutura como parâmetros. 
               Isso preenche a estrutura com o tamanho da imagem.*/
            _FTRSCAN_IMAGE_SIZE size = default(_FTRSCAN_IMAGE_SIZE);
            // A failure here is reported as a disconnected reader.
            if (!ftrScanGetImageSize(this._device, out size))
            {
                error = Strings.ReaderNotConnected;
                return null;
            }
            // Aloca um array de bytes para armazenar a imagem do sensor.
            /* Essa parte aloca um array de bytes chamado "image" que terá o mesmo tamanho da imagem do sensor,
             conforme indicado pela propriedade "nImageSize" da estrutura _FTRSCAN_IMAGE_SIZE.*/
            var image = new byte[size.nImageSize];
            /*O método "ftrScanGetFrame()" captura o quadro de imagem a partir do identificador do dispositivo especificado, armazenando os dados no array "image".
             Além disso, os parâmetros do quadro são obtidos e armazenados na variável "frameParameters".*/

             
            if (ftrScanGetFrame(this._device, image, out frameParameters))
            {
                /* Se a captura do quadro de imagem for bem-sucedida, o método retorna a imagem do dedo.
                 O método "BitmapFromBytes()" é chamado para converter os dados do array "image" em um objeto Bitmap, 
                especificando a largura e altura da imagem. Em seguida, o objeto Bitmap é retornado como a imagem do dedo.*/
                return BitmapFromBytes(size.nWidth, size.nHeight, image);
            }
            else
            {
                // Caso ocorra algum erro, é chamado o método "Marshal.GetLastWin32Error()" para obter o último código de erro do Win32.
                int err = Marshal.GetLastWin32Error();


                // Verifique o tipo de erro e defina uma mensagem de erro apropriada
                if(err == FTR_ERROR_FAKE_SOURCE)
                {
                    // This check comes first, so the fake-source code is reported even though the
                    // library can also raise it for the moving-finger and no-frame cases.
                    Logger.Debug("Escaneado com erro: Dedo falso / silicone");
                    error = Strings.BiometricErrorFalso;

                }
                else
                if (err == FTR_ERROR_EMPTY_FRAME)
                {
                    // This code is FTR_ERROR_BASE itself, at offset 0.
                    Logger.Debug("Escaneado com erro: Dedo não detetado");
                    error = Strings.BiometricErrorSemDedo;

                }else
                if (err == FTR_ERROR_MOVABLE_FINGER)
                {
                    Logger.Debug("Escaneado com erro: Dedo em movimento");
                    error = Strings.BiometricErrorMovimento;

                }
                else if (err == FTR_ERROR_NO_FRAME)
                {
                    Logger.Debug("Escaneado com erro: Qualidade baixo");
                    error = Strings.BiometricErrorQualidadeFalso;

                }
                else
                {
                    // The raw code is logged so that unmapped codes can be identified.
                    Logger.Debug(string.Format("Escaneado com erro desconhecido {0}", err));
                    error = Strings.Error;
                }
               
            }
            
            // Mesmo com erro, devolve a imagem lida do sensor; a mensagem fica em "error".
            return BitmapFromBytes(size.nWidth, size.nHeight, image);
        }

        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(BiometricDeviceServiceImpl));

        /// <summary>
        /// Converte arrays de bytes em imagens bitmaps
        /// </summary>
        /// <param name="width">Largura</param>
        /// <param name="height">Altura</param>
        /// <param name="arr">Bytes reais</param>
        private static Bitmap BitmapFromBytes(int width, int height, byte[] arr)
        {
            // With 8 bits per pixel, each sensor byte becomes one palette index.
            Bitmap b = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            ColorPalette c = b.Palette;

            // The palette is inverted: byte 0 renders white (255,255,255), byte 200 renders
            // (55,55,55) and byte 255 renders black.
            for (int index = 0; index < 256; index++)
                c.Entries[index] = Color.FromArgb(255, 255 - index, 255 - index, 255 - index);

            // Bitmap.Palette returns a copy, so the edited palette takes effect only when it is
            // assigned back.
            b.Palette = c;

            Rectangle rect = new Rectangle(0, 0, width, height);

            BitmapData data = b.LockBits(rect, ImageLockMode.WriteOnly, b.PixelFormat);

            IntPtr ptr = data.Scan0;

            // Stride is the row width rounded up to a multiple of 4. A width of 320 gives stride
            // 320, and with height 480 that is 153600 bytes. A width of 322 gives stride 324.
            int numBytes = data.Stride * b.Height;

            // arr must hold at least Stride * Height bytes, or Marshal.Copy throws. Rows land
            // correctly only when Stride equals width.
            Marshal.Copy(arr, 0, ptr, numBytes);

            // The pixels must be unlocked before the bitmap can be drawn or saved.
            b.UnlockBits(data);

            return b;
        }


    }
}
