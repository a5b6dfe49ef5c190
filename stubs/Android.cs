// Stand-in for the Android device behind the engine's AndroidJavaClass, AndroidJavaObject,
// AndroidJavaProxy and AndroidJavaRunnable. It records the AlertDialog built through them: show
// prints it and keeps it as ShownDialog, whose buttons the host presses.
using System;
using System.Linq;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject
    {
        /// <summary>The dialog last shown, until a button of it is pressed.</summary>
        public static AndroidJavaObject ShownDialog { get; internal set; }

        public string Message { get; private set; }
        public string PositiveText { get; private set; }
        public string NegativeText { get; private set; }
        public AndroidJavaProxy PositiveListener { get; private set; }
        public AndroidJavaProxy NegativeListener { get; private set; }

        /// <summary>
        /// This stub ignores both arguments and creates no Java object, unlike Unity, which builds
        /// an instance of the named Java class.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        /// <summary>
        /// Only runOnUiThread, which runs the runnable at once on the calling thread, and show do
        /// anything here. Unity forwards any method name to the Java object.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread")
            {
                ((AndroidJavaRunnable)args[0])();
            }
            else if (methodName == "show")
            {
                ShownDialog = this;
                Console.WriteLine("[android] dialog \"" + Message + "\" [" + PositiveText + "] [" + NegativeText + "]");
            }
        }

        public T Call<T>(string methodName, params object[] args) where T : AndroidJavaObject
        {
            switch (methodName)
            {
                case "setMessage":
                    Message = (string)args[0];
                    break;
                case "setPositiveButton":
                    PositiveText = (string)args[0];
                    PositiveListener = (AndroidJavaProxy)args[1];
                    break;
                case "setNegativeButton":
                    NegativeText = (string)args[0];
                    NegativeListener = (AndroidJavaProxy)args[1];
                    break;
                case "create":
                    return (T)(object)new AndroidJavaObject("android/app/AlertDialog")
                    {
                        Message = Message, PositiveText = PositiveText, NegativeText = NegativeText,
                        PositiveListener = PositiveListener, NegativeListener = NegativeListener
                    };
            }
            return (T)this;
        }

        /// <summary>Presses the shown dialog's button, as the DialogInterface would call onClick.</summary>
        public static void PressShownDialogButton(bool positive)
        {
            var dialog = ShownDialog;
            ShownDialog = null;
            (positive ? dialog.PositiveListener : dialog.NegativeListener)?.Invoke("onClick", new object[] { dialog, positive ? -1 : -2 });
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>
        /// Any field name gives a fresh empty object here, unlike Unity, which reads that static
        /// field of the Java class.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject => (T)new AndroidJavaObject(fieldName);
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            var method = GetType().GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(this, args) as AndroidJavaObject;
        }
    }
}
