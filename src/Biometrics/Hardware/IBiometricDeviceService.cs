using System;
using System.Drawing;

namespace Acolhe_bioregistration.Biometrics.Hardware
{
    /// <summary>
    /// Interface com as operações possíveis de um leitor digital neste terminal
    /// </summary>
    internal interface IBiometricDeviceService : IDisposable
    {
        /// <summary>
        /// Se o leitor está instalado (se há pelo menos um leitor instalado)
        /// </summary>
        bool IsEnabled();

        /// <summary>
        /// Chooses which diode lights on the next ExportBitMap call: true for green, false for red.
        /// </summary>
        void SetDiodeIsGreen(bool isGreen);

        /// <summary>
        /// Captura a imagem de um dedo e devolve
        /// </summary>
        Bitmap ExportBitMap(out string error);
    }
}
