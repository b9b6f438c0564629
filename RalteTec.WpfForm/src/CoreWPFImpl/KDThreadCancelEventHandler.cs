/*
 * Cancel-side counterpart of KDThreadStartEventHandler, taking the same KDThreadModel argument.
 */
using TalleFen;

namespace RalteTec.WpfForm.CoreWPFImpl
{
    public delegate void KDThreadCancelEventHandler(KDThreadModel model);
}
