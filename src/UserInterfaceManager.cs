/*
 * Drives a stack of interface elements held in a list whose last entry is the topmost. Update
 * turns the highest-priority action bit into a command number and sends it only to the last
 * element, and only if that element carries the Active flag. It then updates every element flagged
 * Show, whether or not it is active. Draw paints shown elements in list order, so later elements
 * draw over earlier ones. Active moves the chosen element to the end after sending an Active
 * message with 0 to every active element.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

namespace SymphonyEngine
{
    public class UserInterfaceManager
    {
        //---------------------------------------------------------------------
        public static void Update(
            GameTime gameTime, 
            GraphicsDeviceManager graphics,
            ContentManager content,
            SoundBank soundBank,
            GameCore gameCore,
            InputManager inputManager,
            List<UserInterfaceBase> listUserInterface)
        {
            int command = -1;

            // ACTION_1 has the highest priority, and only one command is sent per call. ACTION_1
            // maps to 0 and ACTION_8 to 7. For example, ACTION_3 and ACTION_5 set together send 2.
            if ((inputManager.GetStateDown() & InputStateEnum.ACTION_1) > 0) command = 0;
            else if ((inputManager.GetStateDown() & InputStateEnum.ACTION_2) > 0) command = 1;
            else if ((inputManager.GetStateDown() & InputStateEnum.ACTION_3) > 0) command = 2;
            else if ((inputManager.GetStateDown() & InputStateEnum.ACTION_4) > 0) command = 3;
            else if ((inputManager.GetStateDown() & InputStateEnum.ACTION_5) > 0) command = 4;
            else if ((inputManager.GetStateDown() & InputStateEnum.ACTION_6) > 0) command = 5;
            else if ((inputManager.GetStateDown() & InputStateEnum.ACTION_7) > 0) command = 6;
            else if ((inputManager.GetStateDown() & InputStateEnum.ACTION_8) > 0) command = 7;

            if (command != -1)
            {
                // The list must not be empty whenever an action bit is set, or indexing Count - 1
                // throws.
                UserInterfaceBase userInterface = listUserInterface[listUserInterface.Count - 1];
                if ((userInterface.status & UserInterfaceStatus.Active) > 0)
                {
                    userInterface.SendMessage(UserInterfaceMessage.Input, command, 0);
                }
            }

            // Shown elements are updated even when they are not active, and they receive no input.
            foreach (UserInterfaceBase userInterface in listUserInterface)
            {
                if ((userInterface.status & UserInterfaceStatus.Show) > 0)
                {
                    userInterface.Update(gameTime, graphics, content, soundBank, gameCore);
                }
            }
        }
        //---------------------------------------------------------------------
        public static void Draw(
            GameTime gameTime,
            GraphicsDeviceManager graphics,
            ContentManager content,
            SoundBank soundBank,
            GameCore gameCore,
            List<UserInterfaceBase> listUserInterface)
        {
            foreach (UserInterfaceBase userInterface in listUserInterface)
            {
                if ((userInterface.status & UserInterfaceStatus.Show) > 0)
                {
                    userInterface.Draw(gameTime, graphics, content, soundBank, gameCore);
                }
            }
        }
        //---------------------------------------------------------------------
        public static void Active(List<UserInterfaceBase> listUserInterface, UserInterfaceBase active)
        {
            // Every currently active element receives Active with 0. This includes the element
            // being activated, if it already had the flag.
            foreach (UserInterfaceBase userInterface in listUserInterface)
            {
                if ((userInterface.status & UserInterfaceStatus.Active) > 0)
                {
                    userInterface.SendMessage(UserInterfaceMessage.Active, 0, 0);
                }
            }

            // Removing and then adding puts the element last, which makes it the one that receives
            // input. An element not yet in the list is simply appended.
            listUserInterface.Remove(active);
            listUserInterface.Add(active);
            // The newly topmost element gets Active with 1 after the others have received 0.
            active.SendMessage(UserInterfaceMessage.Active, 1, 0);
        }
    }
}
