/*
 * Holds a native KDPalette pointer supplied by the caller. Disposing runs UnRegisterKDClientItems
 * on this instance and does not itself free the palette pointer.
 */
using System;
using KDCore;

namespace TalleFen
{
	public unsafe partial class RalteTecPalette : global::System.IDisposable
    {
        private KDPalette* palette;

        public RalteTecPalette(KDPalette* palette)
        {
            this.palette = palette;
        }

        void FinalizePalette()
        {
        }

        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // With false nothing is unregistered, so cleanup happens only through an explicit
            // Dispose().
            if (!A_0)
            {
                return;
            }
            this.UnRegisterKDClientItems();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
