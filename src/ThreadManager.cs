/*
 * Wraps one worker thread with two lock-protected flags that form a start and finish handshake
 * with the owning thread. ProcessStart raises process, and ProcessBegin spins until it sees it.
 * ProcessEnd lowers it, and ProcessJoin spins until it sees that. Join raises exit, which releases
 * both spins, then waits for the thread's method to return. IsExit lets that method poll the same
 * flag.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace SymphonyEngine
{
    // thread management class
    public class ThreadManager
    {
        private Thread thread;
        /// <summary>
        /// Both flags are shared by the owner and the worker, and every read and write of them goes
        /// through lock(this).
        /// </summary>
        private bool process;
        private bool exit;

        // Constructor
        public ThreadManager(ThreadStart threadStart)
        {
            this.thread = new Thread(threadStart);
        }

        // bind thread to a hardware thread
        public void SetProcessorAffinity(int hardwareThread)
        {
            this.thread.SetProcessorAffinity(new int[] { hardwareThread });
        }

        // start thread
        public void Start()
        {
            this.thread.Start();
        }

        // exit thread
        public void Join()
        {
            lock (this)
            {
                this.exit = true;
            }
            // Thread.Join returns only when the thread's method returns, so that method has to
            // notice exit, for example through IsExit or the released waits.
            this.thread.Join();
        }

        // process start
        public void ProcessStart()
        {
            lock (this)
            {
                this.process = true;
            }
            return;
        }

        // process join
        public void ProcessJoin()
        {
            bool isExit = false;
            do
            {
                lock (this)
                {
                    // Exit ?
                    if (this.exit)
                    {
                        isExit = true;
                    }

                    // Is processing Self ?
                    if (!isExit)
                    {
                        // This wait ends once ProcessEnd has lowered process, or at once when exit
                        // is set.
                        if (!(this.process))
                        {
                            isExit = true;
                        }
                    }
                }
                // Sleep(0) gives up the rest of the time slice between polls. The lock is already
                // released, so the other side can change the flags.
                Thread.Sleep(0);
            }
            while (!isExit);
            return;
        }

        // process begin
        public void ProcessBegin()
        {
            bool isExit = false;
            do
            {
                lock (this)
                {
                    // Exit ?
                    if (this.exit)
                    {
                        isExit = true;
                    }

                    // Is processing Parent ?
                    if (!isExit)
                    {
                        // This wait ends once ProcessStart has raised process, or at once when
                        // exit is set.
                        if (this.process)
                        {
                            isExit = true;
                        }
                    }
                }
                Thread.Sleep(0);
            }
            while (!isExit);
            return;
        }

        // process end
        public void ProcessEnd()
        {
            lock (this)
            {
                this.process = false;
            }
            return;
        }

        // Exit ?
        public bool IsExit()
        {
            bool ret;
            lock (this)
            {
                ret = this.exit;
            }
            return ret;
        }
    }
}
