/*
 * Reads the Caps Lock toggle by copying the Win32 keyboard state table and checking the byte
 * stored for the Capital key.
 */
namespace RalteTec.WpfForm.Windows
{
	  class CapsLock
    {
      [System.Runtime.InteropServices.DllImport( "user32" )] 
      public static extern int GetKeyboardState(byte[] pbKeyState);  
      public static bool CapsLockStatus  
      {  
          get 
          {  
              byte[] state = new byte[256];  
              GetKeyboardState(state);  
              return (state[(int)System.Windows.Forms.Keys.Capital] == 1);  
          }  
      }  
    }
}
