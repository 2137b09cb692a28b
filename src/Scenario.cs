/*
 * Runs a scripted stage one command line at a time. On the first Update it splits each line of
 * gameCore.xmlScenario at commas into a command and an optional parameter; each Update then
 * executes lines from scenarioCounter until a wait holds the frame. Enemy spawns go through
 * name-keyed delegates in a Hashtable, which either spawn one object or pick a random wave from
 * one of two four-entry tables, taking objects from pools and adding them to the reserve enemy
 * list. An optional interval mode repeats one named spawn on a timer after the script loop. Update
 * returns Finish once the index passes the last line.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SymphonyEngine
{
    /// <summary>
    /// シナリオ管理クラス
    /// </summary>
    public class Scenario
    {
        /// <summary>
        /// Signature shared by every spawn command, so any of them can sit in the table or the wave
        /// arrays.
        /// </summary>
        delegate void CommandEnemy(GameCore gameCore);

		/// <summary>
		/// Parsed script, built lazily on the first Update; scenarioCounter indexes the current
		/// line.
		/// </summary>
		private ScenarioData[] scenarioData;
		private int scenarioCounter;

		/// <summary>
		/// Interval mode state: while on, the spawn named enemyIntervalName runs on a timer after
		/// each Update's script loop.
		/// </summary>
		private bool enemyInterval;
		private int enemyIntervalWait;
        private string enemyIntervalName;
		
		/// <summary>
		/// -1 means no WaitFrame is loaded; otherwise it holds the frames still to wait.
		/// </summary>
		private int commandVariable = -1;

		/// <summary>
		/// Maps the parameter of Enemy and EnemyIntervalStart lines to spawn delegates.
		/// </summary>
		private Hashtable commandEnemy;
        private CommandEnemy[] enemyClimaxLevel1;
        private CommandEnemy[] enemyClimaxLevel2;
        /// <summary>
        /// Last wave index, shared by both climax levels, so no pick repeats the previous one even
        /// across levels. Starting at 0, it keeps the first pick away from index 0.
        /// </summary>
        private int enemyBeforeID;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Scenario()
        {
            // These key strings are the names scenario lines must use; the Hashtable compares them
            // case-sensitively.
            this.commandEnemy = new Hashtable();
            this.commandEnemy.Add("climaxlevel1", new CommandEnemy(this.CommandEnemy_ClimaxLevel1));
            this.commandEnemy.Add("climaxlevel2", new CommandEnemy(this.CommandEnemy_ClimaxLevel2));
            this.commandEnemy.Add("impact1", new CommandEnemy(this.CommandEnemy_Impact1));
            this.commandEnemy.Add("impact2", new CommandEnemy(this.CommandEnemy_Impact2));
			this.commandEnemy.Add("boss", new CommandEnemy(this.CommandEnemy_Boss));

            // Wave tables: each ClimaxLevel command picks one of these four at random.
            this.enemyClimaxLevel1 = new CommandEnemy[4];
            this.enemyClimaxLevel1[0] = new CommandEnemy(this.CommandEnemy_ID0000);
            this.enemyClimaxLevel1[1] = new CommandEnemy(this.CommandEnemy_ID0001);
            this.enemyClimaxLevel1[2] = new CommandEnemy(this.CommandEnemy_ID0002);
            this.enemyClimaxLevel1[3] = new CommandEnemy(this.CommandEnemy_ID0003);

            this.enemyClimaxLevel2 = new CommandEnemy[4];
            this.enemyClimaxLevel2[0] = new CommandEnemy(this.CommandEnemy_ID0004);
            this.enemyClimaxLevel2[1] = new CommandEnemy(this.CommandEnemy_ID0005);
            this.enemyClimaxLevel2[2] = new CommandEnemy(this.CommandEnemy_ID0006);
            this.enemyClimaxLevel2[3] = new CommandEnemy(this.CommandEnemy_ID0007);
		}

        /// <summary>
        /// シナリオ更新
        /// </summary>
        /// <param name="gameCore"></param>
        /// <returns></returns>
		public ScenarioReturnVal Update(GameCore gameCore)
		{
            // Parsing happens once; a line with exactly one comma gets a parameter, and a line
            // with none or with more than one gets null.
            if (this.scenarioData == null) {
                this.scenarioData = new ScenarioData[gameCore.xmlScenario.Count];
                for (int i = 0; i < this.scenarioData.Length; i++) {
                    string[] fields = gameCore.xmlScenario[i].Split(new Char[] {','});
                    this.scenarioData[i].command = fields[0];
                    if (fields.Length == 2) {
                        this.scenarioData[i].param = fields[1];
                    } else {
                        this.scenarioData[i].param = null;
                    }
                }
            }
			
			bool progressFlag = false;
            ArrayList arrayEnemy = gameCore.taskGame.arrayEnemy;
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

			// Commands that finish at once (audio, spawns, interval switches) chain within the
			// same frame, and a line of no known command is skipped; only the waits set
			// progressFlag and end the loop.
			while (progressFlag == false)
			{
				if (this.scenarioCounter == this.scenarioData.Length)
				{
                    return ScenarioReturnVal.Finish;
				}

                if (this.scenarioData[this.scenarioCounter].command.Equals("WaitFrame") == true)
				{
					// The first pass loads the count and loops again without setting progressFlag,
					// so the first decrement happens in the same frame: "WaitFrame,3" counts 2, 1,
					// 0 over three frames, and the next line runs on the fourth.
					if (this.commandVariable == -1)
					{
						// A parameter of 0 holds one frame, like 1; a missing parameter makes
						// int.Parse throw.
						this.commandVariable = int.Parse(this.scenarioData[this.scenarioCounter].param);
					}
					else
					{
						this.commandVariable--;
						if(this.commandVariable <= 0)
						{
							this.commandVariable = -1;
							this.scenarioCounter++;
						}
						progressFlag = true;
					}
				}
                else if (this.scenarioData[this.scenarioCounter].command.Equals("WaitEnemyDestroy") == true)
				{
                    // Both lists must be empty, so enemies that a spawn line just added to the
                    // reserve list still hold the wait.
                    if (arrayEnemy.Count == 0 && arrayReserveEnemy.Count == 0)
					{
						this.scenarioCounter++;
					}
					else
					{
						progressFlag = true;
					}
				}
                else if (this.scenarioData[this.scenarioCounter].command.Equals("AudioPlay") == true)
                {
                    // The parameter is passed through as the audio name.
                    gameCore.taskGame.audioManager.RequestPlay(this.scenarioData[this.scenarioCounter].param);
                    this.scenarioCounter++;
                }
                else if (this.scenarioData[this.scenarioCounter].command.Equals("AudioStop") == true)
                {
                    gameCore.taskGame.audioManager.RequestStop(this.scenarioData[this.scenarioCounter].param);
                    this.scenarioCounter++;
                }
                else if (this.scenarioData[this.scenarioCounter].command.Equals("Enemy") == true)
				{
                    ((CommandEnemy)this.commandEnemy[this.scenarioData[this.scenarioCounter].param]).Invoke(gameCore);
					// The Enemy line's parameter selects the delegate from commandEnemy, which
					// runs at once in this frame.
					this.scenarioCounter++;
				}
				else if (this.scenarioData[this.scenarioCounter].command.Equals("EnemyIntervalStart") == true)
				{
					// Wait 0 makes the interval block below spawn in this same frame.
					this.enemyInterval = true;
					this.enemyIntervalWait = 0;
                    this.enemyIntervalName = this.scenarioData[this.scenarioCounter].param;
					this.scenarioCounter++;
				}
				else if (this.scenarioData[this.scenarioCounter].command.Equals("EnemyIntervalEnd") == true)
				{
					this.enemyInterval = false;
					this.enemyIntervalWait = 0;
					this.scenarioCounter++;
				}
				else
				{
					this.scenarioCounter++;
				}
			}

			// Reached only when a wait ended the loop; once the script finishes, the early return
			// also stops interval spawns. A spawn runs at wait 0 and the wait then counts down
			// from 300, giving one spawn every 301 frames.
			if(this.enemyInterval == true)
			{
				if (this.enemyIntervalWait == 0)
				{
                    ((CommandEnemy)this.commandEnemy[this.enemyIntervalName]).Invoke(gameCore);
					this.enemyIntervalWait = 300;
				}
				else
				{
					this.enemyIntervalWait--;
				}
			}

            return ScenarioReturnVal.Continue;
		}

        /// <summary>
        /// Rerolls until the index differs from the previous pick, then records it; Random.Next(4)
        /// yields 0 to 3.
        /// </summary>
        private void CommandEnemy_ClimaxLevel1(GameCore gameCore)
        {
            int random;
            do {
                random = gameCore.random.Next(this.enemyClimaxLevel1.Length);
            } while (this.enemyBeforeID == random);
            this.enemyBeforeID = random;

            this.enemyClimaxLevel1[random].Invoke(gameCore);
        }

        /// <summary>
        /// Same as level 1 but over the second table, sharing enemyBeforeID.
        /// </summary>
        private void CommandEnemy_ClimaxLevel2(GameCore gameCore)
        {
            int random;
            do {
                random = gameCore.random.Next(this.enemyClimaxLevel2.Length);
            } while (this.enemyBeforeID == random);
            this.enemyBeforeID = random;

            this.enemyClimaxLevel2[random].Invoke(gameCore);
        }

        /// <summary>
        /// Spawns a wave of seven, passing each its index 0-6 to Initialize; a null from the pool
        /// skips that slot, so a wave can come up short.
        /// </summary>
        private void CommandEnemy_ID0000(GameCore gameCore)
        {
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            for (int i = 0; i < 7; i++) {
                GameObjectEnemy_ID0000 gameObjectEnemy = (GameObjectEnemy_ID0000)gameCore.taskGame.gameObjectCacheEnemy_ID0000.Get();
                if (gameObjectEnemy != null) {
                    gameObjectEnemy.Initialize(gameCore, i);
                    arrayReserveEnemy.Add(gameObjectEnemy);
                }
            }
        }

        /// <summary>
        /// Like ID0000 but with eight objects, indices 0-7; the waves below follow the same shape
        /// with their own pools.
        /// </summary>
        private void CommandEnemy_ID0001(GameCore gameCore)
        {
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            for (int i = 0; i < 8; i++) {
                GameObjectEnemy_ID0001 gameObjectEnemy = (GameObjectEnemy_ID0001)gameCore.taskGame.gameObjectCacheEnemy_ID0001.Get();
                if (gameObjectEnemy != null) {
                    gameObjectEnemy.Initialize(gameCore, i);
                    arrayReserveEnemy.Add(gameObjectEnemy);
                }
            }
        }

        private void CommandEnemy_ID0002(GameCore gameCore)
        {
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            for (int i = 0; i < 8; i++) {
                GameObjectEnemy_ID0002 gameObjectEnemy = (GameObjectEnemy_ID0002)gameCore.taskGame.gameObjectCacheEnemy_ID0002.Get();
                if (gameObjectEnemy != null) {
                    gameObjectEnemy.Initialize(gameCore, i);
                    arrayReserveEnemy.Add(gameObjectEnemy);
                }
            }
        }

        private void CommandEnemy_ID0003(GameCore gameCore)
        {
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            for (int i = 0; i < 8; i++) {
                GameObjectEnemy_ID0003 gameObjectEnemy = (GameObjectEnemy_ID0003)gameCore.taskGame.gameObjectCacheEnemy_ID0003.Get();
                if (gameObjectEnemy != null) {
                    gameObjectEnemy.Initialize(gameCore, i);
                    arrayReserveEnemy.Add(gameObjectEnemy);
                }
            }
        }

        private void CommandEnemy_ID0004(GameCore gameCore)
        {
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            for (int i = 0; i < 8; i++) {
                GameObjectEnemy_ID0004 gameObjectEnemy = (GameObjectEnemy_ID0004)gameCore.taskGame.gameObjectCacheEnemy_ID0004.Get();
                if (gameObjectEnemy != null) {
                    gameObjectEnemy.Initialize(gameCore, i);
                    arrayReserveEnemy.Add(gameObjectEnemy);
                }
            }
        }

        private void CommandEnemy_ID0005(GameCore gameCore)
        {
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            for (int i = 0; i < 8; i++) {
                GameObjectEnemy_ID0005 gameObjectEnemy = (GameObjectEnemy_ID0005)gameCore.taskGame.gameObjectCacheEnemy_ID0005.Get();
                if (gameObjectEnemy != null) {
                    gameObjectEnemy.Initialize(gameCore, i);
                    arrayReserveEnemy.Add(gameObjectEnemy);
                }
            }
        }

        private void CommandEnemy_ID0006(GameCore gameCore)
        {
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            for (int i = 0; i < 8; i++) {
                GameObjectEnemy_ID0006 gameObjectEnemy = (GameObjectEnemy_ID0006)gameCore.taskGame.gameObjectCacheEnemy_ID0006.Get();
                if (gameObjectEnemy != null) {
                    gameObjectEnemy.Initialize(gameCore, i);
                    arrayReserveEnemy.Add(gameObjectEnemy);
                }
            }
        }

        private void CommandEnemy_ID0007(GameCore gameCore)
        {
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            for (int i = 0; i < 8; i++) {
                GameObjectEnemy_ID0007 gameObjectEnemy = (GameObjectEnemy_ID0007)gameCore.taskGame.gameObjectCacheEnemy_ID0007.Get();
                if (gameObjectEnemy != null) {
                    gameObjectEnemy.Initialize(gameCore, i);
                    arrayReserveEnemy.Add(gameObjectEnemy);
                }
            }
        }

        /// <summary>
        /// Single-object spawns pass index 0 and add to the reserve list, and spawn nothing when
        /// the pool returns null.
        /// </summary>
        private void CommandEnemy_Impact1(GameCore gameCore)
		{
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

            GameObjectEnemy_Impact1 gameObjectEnemy = (GameObjectEnemy_Impact1)gameCore.taskGame.gameObjectCacheEnemy_Impact1.Get();
            if (gameObjectEnemy != null) {
                gameObjectEnemy.Initialize(gameCore, 0);
                arrayReserveEnemy.Add(gameObjectEnemy);
            }
		}

        private void CommandEnemy_Impact2(GameCore gameCore)
		{
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

			GameObjectEnemy_Impact2 gameObjectEnemy = (GameObjectEnemy_Impact2)gameCore.taskGame.gameObjectCacheEnemy_Impact2.Get();
			if (gameObjectEnemy != null) {
				gameObjectEnemy.Initialize(gameCore, 0);
				arrayReserveEnemy.Add(gameObjectEnemy);
			}
		}

		/// <summary>
		/// The boss takes the same single-object path, so a following WaitEnemyDestroy holds until
		/// it has left both lists.
		/// </summary>
		private void CommandEnemy_Boss(GameCore gameCore)
		{
            ArrayList arrayReserveEnemy = gameCore.taskGame.arrayReserveEnemy;

			GameObjectEnemy_Boss gameObjectEnemy = (GameObjectEnemy_Boss)gameCore.taskGame.gameObjectCacheEnemy_Boss.Get();
			if (gameObjectEnemy != null) {
				gameObjectEnemy.Initialize(gameCore, 0);
				arrayReserveEnemy.Add(gameObjectEnemy);
			}
		}
    }
}
