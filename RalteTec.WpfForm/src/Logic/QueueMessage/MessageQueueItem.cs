using System;
using System.Windows;

namespace RalteTec.WpfForm.Logic.QueueMessage
{
    /// <summary>
    /// 消息队列中的一条提示消息
    /// </summary>
    public class MessageQueueItem
    {
        public MessageObject MessageObject { get; set; }

        public DateTime AddDatetime { get; set; } = DateTime.Now;
    }

    /// <summary>
    /// 提示消息：显示的窗口、内容和显示秒数；窗口与内容相同即为相同消息
    /// </summary>
    public class MessageObject
    {
        public Window ParentWindow { get; set; }

        public string MessageBody { get; set; }

        /// <summary>
        /// Display time in seconds.
        /// </summary>
        public int MessageShowLength { get; set; } = 2;

        public override bool Equals(object obj)
        {
            return obj is MessageObject other && ReferenceEquals(ParentWindow, other.ParentWindow) && MessageBody == other.MessageBody;
        }

        /// <summary>
        /// Only the body is hashed. Messages that are equal share a body, so they always get the
        /// same hash, and the same text in different windows only collides.
        /// </summary>
        public override int GetHashCode()
        {
            return MessageBody?.GetHashCode() ?? 0;
        }
    }
}
