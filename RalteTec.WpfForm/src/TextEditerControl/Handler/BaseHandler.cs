/*
 * Contract for handlers that attach to and detach from a TextEditor.
 */
namespace TextEditerControl.Handler
{
    public interface BaseHandler
    {
        TextEditor TextArea { get; }

        void Attach();

        void Detach();
    }
}
