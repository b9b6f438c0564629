using System.Collections.Generic;

namespace RalteTec.WpfForm.CSharpControl
{
    /// <summary>
    /// A pushed alert: its content and up to three action buttons (matched by orderID 1-3).
    /// </summary>
    public class MqttAlertMsg
    {
        public AlertMsgModel message { get; set; }
        public List<AlertMsgAction> actionList { get; set; }
    }

    /// <summary>
    /// showType 1-3 picks the window layout (3 is the small corner toast); contentType 0 means
    /// message_content is a URL, 1 that it is HTML.
    /// </summary>
    public class AlertMsgModel
    {
        public int showType { get; set; }
        public string message_title { get; set; }
        public string message_content { get; set; }
        public int contentType { get; set; }
    }

    public class AlertMsgAction
    {
        public string actionName { get; set; }
        public string actionLink { get; set; }
        public int orderID { get; set; }
    }
}
