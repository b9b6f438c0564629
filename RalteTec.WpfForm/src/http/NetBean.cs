/*
 * Reply envelope with a status code, data and message. IsOk is true only for code 200 and
 * ErrorHint only for code 500; any other code makes both false.
 */
namespace RalteTec.WpfForm.http
{
    public class NetBean<T>
    {
        private int code;
        private T data;
        private string message;

        public int Code
        {
            get => code;
            set => code = value;
        }

        public T Data
        {
            get => data;
            set => data = value;
        }

        public string Message
        {
            get => message;
            set => message = value;
        }

        public bool IsOk()
        {
            if (Code == 200)
            {
                return true;
            }

            return false;
        }

        public bool ErrorHint()
        {
            if (Code == 500)
            {
                return true;
            }

            return false;
        }
    }
}
