/*
 * Wraps a pointer to a native GAtom and reads or writes its fields in place by adding fixed byte
 * offsets to that pointer, so each property change goes straight into native memory. The wrapper
 * owns the pointer: disposing it calls MR.DestroyAtom and then MR.delete, and clears the field.
 * HPre is the only value read through an MR call, and IsCollect touches no native memory at all.
 */
using System;
using KDModel;
namespace TalleFen
{
    public unsafe class KDAtom:global::System.IDisposable
    {
        /// <summary>
        /// Null once DeleteAtom has run, after which the offset accessors would dereference null,
        /// so they must not be used after Dispose.
        /// </summary>
        GAtom* atom;
        public KDAtom(GAtom* atom)
        {
            this.atom = atom;   
        }
        /// <summary>
        /// MR.DestroyAtom runs on the atom before MR.delete releases its memory; the null check
        /// plus clearing the field makes a second call do nothing.
        /// </summary>
        void DeleteAtom()
        {
            GAtom* val = atom;
            if (val != null)
            {
                MR.DestroyAtom(val);
                MR.delete((void*)val);
            }
            atom = null;
        }

        public bool HPre
        {
            // U1 marshals the bool as a single byte.
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                return MR.GetAtomHPre(atom);
            }
        }
        public int Index
        {
            get
            {
                // Index is the int held in the first four bytes of the GAtom.
                return *(int*)((global::System.IntPtr)atom + 0);
            }

            set
            {
                *(int*)((global::System.IntPtr)atom + 0) = value;
            }
        }
        public double Weight
        {
            get
            {
                // Reads the 8-byte double starting at byte 80; every offset here must match the
                // native GAtom layout, or reads and writes land in the wrong field.
                return *(double*)((global::System.IntPtr)atom + 80);
            }

            set
            {
                *(double*)((global::System.IntPtr)atom + 80) = value;
            }
        }

        public double MeltingPoint
        {
            get
            {
                // Offsets 136 through 176 step by 8, so the six doubles from MeltingPoint to
                // Radius sit back to back; for example, Density occupies bytes 152 to 159.
                return *(double*)((global::System.IntPtr)atom + 136);
            }

            set
            {
                *(double*)((global::System.IntPtr)atom + 136) = value;
            }
        }

        public double BoilingPoint
        {
            get
            {
                return *(double*)((global::System.IntPtr)atom + 144);
            }

            set
            {
                *(double*)((global::System.IntPtr)atom + 144) = value;
            }
        }

        public double Density
        {
            get
            {
                return *(double*)((global::System.IntPtr)atom + 152);
            }

            set
            {
                *(double*)((global::System.IntPtr)atom + 152) = value;
            }
        }

        public double ElectronegAtivity
        {
            get
            {
                return *(double*)((global::System.IntPtr)atom + 160);
            }

            set
            {
                *(double*)((global::System.IntPtr)atom + 160) = value;
            }
        }

        public double IonizationPotential
        {
            get
            {
                return *(double*)((global::System.IntPtr)atom + 168);
            }

            set
            {
                *(double*)((global::System.IntPtr)atom + 168) = value;
            }
        }

        public double Radius
        {
            get
            {
                return *(double*)((global::System.IntPtr)atom + 176);
            }

            set
            {
                *(double*)((global::System.IntPtr)atom + 176) = value;
            }
        }

        public int EleLevel
        {
            get
            {
                // Offsets 208, 212 and 216 step by 4, so EleLevel, OutmostElectrons and GroupCode
                // are three adjacent 4-byte ints.
                return *(int*)((global::System.IntPtr)atom + 208);
            }

            set
            {
                *(int*)((global::System.IntPtr)atom + 208) = value;
            }
        }

        public int OutmostElectrons
        {
            get
            {
                return *(int*)((global::System.IntPtr)atom + 212);
            }

            set
            {
                *(int*)((global::System.IntPtr)atom + 212) = value;
            }
        }

        public int GroupCode
        {
            get
            {
                return *(int*)((global::System.IntPtr)atom + 216);
            }

            set
            {
                *(int*)((global::System.IntPtr)atom + 216) = value;
            }
        }

        public bool IsCollect
        {
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Always reports true, and the setter discards its value, so this property neither
                // reads nor changes the native atom.
                return true;
            }
            [param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set
            {

            }
        }
        protected virtual void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool A_0)
        {
            // Only the disposing path frees the atom; a call with false leaves the native memory
            // untouched.
            if ((bool)A_0)
            {
                DeleteAtom();
            }
        }



        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
