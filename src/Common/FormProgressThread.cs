/*
 * Runs a FormProgress window on its own thread so that long work on the calling thread can keep
 * updating it. Start launches a thread that creates the form and shows it modally, polls every 100
 * ms until the form exists and has a window handle, and then reapplies the last chosen mode: a
 * marquee, or a bar with the stored maximum. The other methods pass their change to the form's
 * thread with Control.Invoke, using a delegate that FormProgress exposes, and skip the call when
 * no form is up. Finish closes the form and clears the instance. All state is static, so this
 * class tracks one progress window at a time.
 */
using System;
using System.Threading;
using System.Windows.Forms;


namespace PelreLia.Revit.BID.LorroZo.Common
{
    class FormProgressThread
    {

        /// <summary>
        /// Reset to false by Start and Finish; within this class only ImporterEventStarted sets it
        /// to true.
        /// </summary>
        public static bool TerminatedByUser = false;

        private static FormProgress m_instance = null;
        /// <summary>
        /// Kept across runs: a null Title in Start reuses the previous one, which is initially
        /// "...".
        /// </summary>
        private static string m_Title = "...";
        /// <summary>
        /// Mode memory shared by ProgressInit, which clears it, ProgressMargue, which sets it, and
        /// Start, which reapplies it. After ProgressInit(50) and Finish, the next Start shows a bar
        /// with maximum 50.
        /// </summary>
        private static bool m_ProgressMargue = true;
        private static int m_ProgressMaximum = 0;

        static void ImporterEventStarted()
        {
            TerminatedByUser = true;
        }

        static void MyThreadFunc()
        {

            m_instance = new FormProgress(m_Title);

            // Reading Handle forces the window handle to be created, which Start waits for through
            // IsHandleCreated.
            IntPtr p = m_instance.Handle;

            // ShowDialog runs this thread's message loop until the form closes, and that loop is
            // what processes the Invoke calls coming from other threads.
            m_instance.ShowDialog();

        }

        /// <summary>
        /// Запуск формы в отдельном потоуке
        /// </summary>

        /// <param name="Title">Caption of info forma</param>
        public static void Start(string Title = null)
        {
            if (Title != null)
                m_Title = Title;


            Thread thread = new Thread(new ThreadStart(MyThreadFunc));

            thread.Start();

            // m_instance is assigned on the new thread, so the caller polls for it every 100 ms.
            while (m_instance == null)
            {
                Thread.Sleep(100);
            }

            // The instance exists before its handle does, and Invoke needs the handle, hence this
            // second wait.
            while (!m_instance.IsHandleCreated)
            {
                Thread.Sleep(100);
            }

            // Cleared only once the form is up.
            TerminatedByUser = false;

            if (m_ProgressMargue)
            {
                ProgressMargue();
            }
            else
            {
                ProgressInit(m_ProgressMaximum);
            }
        }

        /// <summary>
        /// Close info form
        /// </summary>
        public static void Finish()
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    // try catch here bacause of appcrash when error when forced closing program
                    try
                    {
                        // Invoke runs the close delegate on the form's thread and waits for it;
                        // exceptions are ignored, and the static state is cleared either way.
                        m_instance.Invoke(m_instance.m_delegateClose);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            m_instance = null;
            TerminatedByUser = false;
        }

        /// <summary>
        /// Init progress bar with parameters
        /// </summary>
        /// <param name="maximum">level of increments for progress bar</param>
        public static void ProgressInit(int maximum)
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    // try catch here bacause of appcrash when error when forced closing program
                    try
                    {
                        m_instance.Invoke(m_instance.m_delegateProgressInit, maximum);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // The mode is stored even when no form is running, so it takes effect at the next
            // Start.
            m_ProgressMargue = false;
            m_ProgressMaximum = maximum;
        }

        /// <summary>
        /// Do progress bar incremrnt
        /// </summary>
        public static void ProgressNext()
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    try
                    {
                        // Nothing is stored here, so increments made while no form is running are
                        // lost.
                        m_instance.Invoke(m_instance.m_delegateProgressNext);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Show margue progress
        /// </summary>
        public static void ProgressMargue()
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    try
                    {
                        m_instance.Invoke(m_instance.m_delegateProgressMargue);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            m_ProgressMargue = true;
        }

        /// <summary>
        /// Change progress bar status text
        /// </summary>
        /// <param name="text">String of text</param>
        public static void ProgressStatus(string text)
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    try
                    {
                        m_instance.Invoke(m_instance.m_delegateProgressStatus, text);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public static void ProgressStatus(string mlCode, string defaultText)
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    // Shows defaultText as the status. Unlike the other wrappers this Invoke is
                    // not inside a try block, so its exceptions reach the caller.
                    m_instance.Invoke(m_instance.m_delegateProgressStatus, defaultText);
                }
            }
        }


        /// <summary>
        /// Change progress bar comment text
        /// </summary>
        /// <param name="text">String of text</param>
        public static void ProgressComment(string text)
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    try
                    {
                        m_instance.Invoke(m_instance.m_delegateProgressComment, text);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Display Cancel Button
        /// </summary>
        public static void ShowCancelButton()
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    try
                    {
                        // Button visibility is not remembered; each Start creates a new
                        // FormProgress with that form's own default.
                        m_instance.Invoke(m_instance.m_delegateShowCancelButton);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

        }

        /// <summary>
        /// Hide cancel button
        /// </summary>
        public static void HideCancelButton()
        {
            if (m_instance != null)
            {
                if (m_instance.IsHandleCreated)
                {
                    try
                    {
                        m_instance.Invoke(m_instance.m_delegateHideCancelButton);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }
}
