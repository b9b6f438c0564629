/*
 * Wraps a FeedbackWindow so that page script bound to this object can show a message in that
 * window or close it.
 */
using RalteTec.WpfForm.PublicClass;

namespace RalteTec.WpfForm.Windows
{
	public class FeedbackObject
	{
		FeedbackWindow feedbackWindow;
		public FeedbackObject(FeedbackWindow feedbackWindow)
		{
			this.feedbackWindow = feedbackWindow;

		}
		public void showMessage(string str)
		{
			feedbackWindow.showMessage(str);
		}

		public void closeWindow()
		{
			feedbackWindow.closeWindow();
		}
		public void showDevTool()
		{

		}
	}
}
