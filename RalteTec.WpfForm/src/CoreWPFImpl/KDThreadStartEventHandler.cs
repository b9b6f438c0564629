/*
 * Start-side counterpart of KDThreadCancelEventHandler, with an identical signature.
 */
using TalleFen;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    public delegate void KDThreadStartEventHandler(KDThreadModel model);
}
