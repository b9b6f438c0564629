/*
 * Holds a signed-in user's name, mobile number, level, token and the time of login.
 */
using System;

namespace RalteTec.WpfForm.Model
{
    public class LoggedInModel
    {
        public string LoginName { get; set; }
        public string Mobile { get; set; }
        public string UserLevel { get; set; }
        public string Token { get; set; }
        public DateTime LoginDateTime { get; set; }
    }
}
