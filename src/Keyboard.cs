/*
 * Tracks the state of each key from the engine's input buffer. Each Update first ages last frame's
 * transitions (Pressed becomes Down, Released is dropped) and then records new Pressed or Released
 * entries from the buffer. GetKeyState treats any key missing from the dictionary as Up, so Up is
 * never stored. Aging runs before the buffer is read, so a Pressed or Released state lasts exactly
 * one Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MTV3D65;
using ComponentFramework;

namespace IsotropicLightingModels
{
    [AutoLoad]
    class Keyboard : Component, IKeyboardService
    {
        const int SimultaneousKeys = 256;

        readonly TV_KEYDATA[] keyBuffer = new TV_KEYDATA[SimultaneousKeys];
        readonly Dictionary<CONST_TV_KEY, KeyState> keyStates =
            new Dictionary<CONST_TV_KEY, KeyState>();

        public Keyboard(ICore core)
            : base(core)
        {
        }

        public KeyState GetKeyState(CONST_TV_KEY key)
        {
            KeyState state;
            if (!keyStates.TryGetValue(key, out state))
                state = KeyState.Up;
            return state;
        }

        public override void Update(TimeSpan elapsedTime)
        {
            // update key states -- after the first time they are Pressed/Released, they transition to
            // Down/Up
            if (keyStates.Keys.Count > 0)
                foreach (CONST_TV_KEY key in keyStates.Keys.ToArray())
                    switch (keyStates[key])
                    {
                        // Down entries fall through the switch unchanged. The loop walks a ToArray
                        // copy of the keys, so entries can be removed and added while it runs.
                        case KeyState.Pressed: keyStates.Remove(key); keyStates.Add(key, KeyState.Down); break;
                        case KeyState.Released: keyStates.Remove(key); break;
                    }

            int keyBufferCount = 0;
            // The engine fills keyBufferCount with how many entries it wrote into keyBuffer, and
            // the loop reads only that many.
            InputEngine.GetKeyBuffer(keyBuffer, ref keyBufferCount);

            for (int i = 0; i < keyBufferCount; ++i)
            {
                TV_KEYDATA keyData = keyBuffer[i];

                // the key will always be Pressed --> Down, Released --> Up
                CONST_TV_KEY key = (CONST_TV_KEY)keyData.Key;
                // An entry with neither flag set maps to Up.
                KeyState keyState = keyData.Pressed == 1 ? KeyState.Pressed :
                    keyData.Released == 1 ? KeyState.Released : KeyState.Up;

                // A later buffer entry for the same key overwrites an earlier one. An Up result
                // only removes the key, which GetKeyState then reports as Up.
                keyStates.Remove(key);

                if (keyState != KeyState.Up)
                    keyStates.Add(key, keyState);
            }
        }
    }
}
