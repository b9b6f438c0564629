using System.Collections.Generic;
using KDCore;

namespace TalleFen
{
    /// <summary>
    /// The registry of palettes by id. Instance is the current palette: the one last generated or
    /// stuck, null before any exists.
    /// </summary>
    public unsafe partial class RalteTecPalette
    {
        static readonly Dictionary<string, RalteTecPalette> palettes = new Dictionary<string, RalteTecPalette>();

        public static RalteTecPalette Instance { get; private set; }

        public string Pid { get; private set; }

        internal KDPalette* Native => palette;

        internal static RalteTecPalette Register(string pid, KDPalette* palette)
        {
            RalteTecPalette result = new RalteTecPalette(palette) { Pid = pid };
            palettes[pid] = result;
            Instance = result;
            return result;
        }

        /// <summary>
        /// The palette of pid; "" names the current one. Null when there is none.
        /// </summary>
        internal static RalteTecPalette Find(string pid)
        {
            if (string.IsNullOrEmpty(pid))
            {
                return Instance;
            }
            palettes.TryGetValue(pid, out RalteTecPalette result);
            return result;
        }

        internal static bool Stick(string pid)
        {
            RalteTecPalette found = Find(pid);
            if (found == null)
            {
                return false;
            }
            Instance = found;
            return true;
        }

        internal static void Remove(RalteTecPalette removed)
        {
            palettes.Remove(removed.Pid);
            if (Instance == removed)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// Detaches the UI's canvas and callback from the engine palette.
        /// </summary>
        public void UnRegisterKDClientItems()
        {
            KDEngine.DetachClient(palette);
        }
    }
}
