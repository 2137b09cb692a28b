/*
 * Runs one task at a time and switches tasks through a fade-out followed by a fade-in. Each Update
 * calls the current task's Update. An ExitTask result starts a fade-out, and when the frame count
 * reaches fadeFrame the manager calls End on the old task and Start on the task given to
 * SetNextTask, then fades the new one in. Tasks read GetStatus and GetFadeParam in their Draw to
 * darken the screen. An ExitApp result, or having no current task, makes Update return Exit.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SymphonyEngine
{
    //タスク管理クラス
    public class TaskManager
    {
        //インスタンス
        TaskBase taskCurrent;
        /// <summary>
        /// Read only when a fade-out completes and then cleared; if it is still null then,
        /// taskCurrent becomes null and the next Update returns Exit.
        /// </summary>
        TaskBase taskNext;
       
        TaskManagerStatus status;

        /// <summary>
        /// Number of Update calls each fade lasts; fadeFrameCnt counts up to it within the current
        /// fade.
        /// </summary>
        int fadeFrame;
        int fadeFrameCnt = 0;

        // Elapsed game time of the current frame in seconds, set by Update.
        public static double outValTimeSpan;

        //コンストラクタ
        public TaskManager(GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore, TaskBase taskBoot, int fadeFrame)
        {
            taskCurrent = taskBoot;
            // Starting in FadeIn with a count of 0 makes GetFadeParam return 1.0, so the boot task
            // appears out of full black.
            status = TaskManagerStatus.FadeIn;
            this.fadeFrame = fadeFrame;

            // A null boot task is allowed; the first Update then reports ExitApp and returns Exit.
            if (taskBoot != null)
            {
                taskBoot.Start(graphics, content, soundBank, gameCore);
            }
        }

        //更新
        public TaskManagerReturnVal Update(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            outValTimeSpan = gameTime.ElapsedGameTime.TotalSeconds;

            //タスクの更新
            TaskReturnVal taskReturnVal;
            if (taskCurrent != null)
            {
                taskReturnVal = taskCurrent.Update(gameTime, graphics, content, soundBank, gameCore);
            }
            else
            {
                taskReturnVal = TaskReturnVal.ExitApp;
            }

            //タスクから戻り値が来たら開始、または終了のフラグを立てる
            //フェードイン中ならばフェードアウトに切り替える
            if (taskReturnVal == TaskReturnVal.ExitTask)
            {
                if (status == TaskManagerStatus.FadeIn)
                {
                    // An exit during fade-in keeps the same darkness: with fadeFrame 30 and a
                    // count of 10, the fade-in darkness is 1 - 10/30 = 0.667, and the new count 20
                    // gives a fade-out darkness of 20/30 = 0.667. A count already above fadeFrame
                    // restarts at 0.
                    if (fadeFrameCnt > fadeFrame)
                    {
                        fadeFrameCnt = 0;
                    }
                    else
                    {
                        //前回の描画で残ったフレーム数分加算しておく
                        fadeFrameCnt = fadeFrame - fadeFrameCnt;
                    }
                }else
                {
                    // From any other status the fade-out starts at full brightness, including a
                    // repeated ExitTask during a fade-out.
                    fadeFrameCnt = 0;
                }
                // The FadeOut branch below runs in this same call, so the count advances once
                // right away.
                status = TaskManagerStatus.FadeOut;
            }

            //現在のフラグによって動作する
            if (status == TaskManagerStatus.FadeIn)
            {
                // The transition ends once the count reaches fadeFrame, or passes it after
                // SetFadeFrame lowers it.
                if (fadeFrameCnt >= fadeFrame)
                {
                    fadeFrameCnt = 0;
                    status = TaskManagerStatus.None;
                }
                else
                {
                    fadeFrameCnt++;
                }
            }
            else if (status == TaskManagerStatus.FadeOut)
            {
                // End on the old task always runs before Start on the new one, and the switch
                // happens at full darkness.
                if (fadeFrameCnt >= fadeFrame)
                {
                    //現在タスク終了、次のタスクに切り替え
                    taskCurrent.End(graphics, content, soundBank, gameCore);
                    if (taskNext != null)
                    {
                        taskNext.Start(graphics, content, soundBank, gameCore);
                    }
                    taskCurrent = taskNext;
                    taskNext = null;

                    // The new task starts fading in at count 0, which is the same darkness the
                    // fade-out just ended on.
                    status = TaskManagerStatus.FadeIn;
                    fadeFrameCnt = 0;
                }
                else
                {
                    fadeFrameCnt++;
                }
            }

            //タスクから終了フラグが来ていたら終了
            if (taskReturnVal == TaskReturnVal.ExitApp)
            {
                // The fade state above has already advanced this frame even when the application
                // is exiting.
                return TaskManagerReturnVal.Exit;
            }

            return TaskManagerReturnVal.None;
        }

        //描画
        public void Draw(GameTime gameTime, GraphicsDeviceManager graphics, ContentManager content, SoundBank soundBank, GameCore gameCore)
        {
            if(taskCurrent != null)
            {
                taskCurrent.Draw(gameTime, graphics, content, soundBank, gameCore);
            }
        }

        //終了時通知
        public void OnExiting()
        {
            if (taskCurrent != null)
            {
                taskCurrent.OnExiting();
            }
        }

        //タスクマネージャ状態取得
        public TaskManagerStatus GetStatus()
        {
            return status;
        }

        //フェードパラメータ取得
        public float GetFadeParam()
        {
            if (status == TaskManagerStatus.None)
            {
                return 0.0f;
            }

            if (fadeFrame == 0)
            {
                //フェードフレーム数がゼロのときはゼロを返す
                return 0.0f;
            }

            float param = 0.0f;
            if (status == TaskManagerStatus.FadeIn)
            {
                // With fadeFrame 30 and a count of 10, fade-in returns 1 - 10/30 = 0.667 and
                // fade-out returns 10/30 = 0.333.
                param = 1.0f - ((float)fadeFrameCnt / (float)fadeFrame);
            }
            else
            {
                param = (float)fadeFrameCnt / (float)fadeFrame;
            }

            return param;
        }

        public void SetNextTask(TaskBase taskNext)
        {
            // A later call during the fade-out replaces this value, because it is read only when
            // the fade-out completes.
            this.taskNext = taskNext;
        }

        //フェードフレーム数の書き換え
        public void SetFadeFrame(int fadeFrame)
        {
            // The new length applies to the fade in progress; the running count is kept, not
            // rescaled.
            this.fadeFrame = fadeFrame;
        }
    }
}
