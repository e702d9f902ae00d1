// Stand-in only (not Unity API): the game's input actions. The game's .inputactions asset is missing
// art, so this builds the plainest asset that lets a key reach every action the scripts name: a "UI"
// map as Unity's default UI actions have it (Point, Click, RightClick, MiddleClick, ScrollWheel,
// Navigate, Submit, Cancel, and the game's NavButton) and a "Player" map with the game's actions
// ("0".."9", SelectLastPower, MouseRollUp/Down, EnterBattle/EndTurn/Refit, RemoveUnit, SelectShip,
// SelectEnemyShip, and Tutorial, which the keyword prompt's view names). The keys are a guess where
// the scripts do not tell (listed below; Tutorial's F1 too); gamepad bindings never fire, as no
// gamepad exists. Binding ids are fixed, so saved overrides survive a restart.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine.InputSystem
{
    public static class StandInActions
    {
        public static InputActionAsset Create()
        {
            InputActionAsset asset = ScriptableObject.CreateInstance<InputActionAsset>();
            asset.name = "GameInputActions";

            InputActionMap ui = asset.AddActionMap("UI");
            ui.AddAction("Point", InputActionType.PassThrough, "<Mouse>/position", expectedControlLayout: "Vector2");
            ui.AddAction("Click", InputActionType.PassThrough, "<Mouse>/leftButton", expectedControlLayout: "Button");
            ui.AddAction("RightClick", InputActionType.PassThrough, "<Mouse>/rightButton", expectedControlLayout: "Button");
            ui.AddAction("MiddleClick", InputActionType.PassThrough, "<Mouse>/middleButton", expectedControlLayout: "Button");
            ui.AddAction("ScrollWheel", InputActionType.PassThrough, "<Mouse>/scroll", expectedControlLayout: "Vector2");
            InputAction navigate = ui.AddAction("Navigate", InputActionType.PassThrough, expectedControlLayout: "Vector2");
            navigate.AddVector2Composite("<Keyboard>/upArrow", "<Keyboard>/downArrow", "<Keyboard>/leftArrow", "<Keyboard>/rightArrow");
            navigate.AddBinding("<Gamepad>/leftStick");
            InputAction submit = ui.AddAction("Submit", InputActionType.Button, "<Keyboard>/enter");
            submit.AddBinding("<Keyboard>/numpadEnter");
            submit.AddBinding("<Gamepad>/buttonSouth");
            InputAction cancel = ui.AddAction("Cancel", InputActionType.Button, "<Keyboard>/escape");
            cancel.AddBinding("<Gamepad>/buttonEast");
            ui.AddAction("NavButton", InputActionType.Button, "<Gamepad>/dpad");

            InputActionMap player = asset.AddActionMap("Player");
            for (int i = 0; i <= 9; i++)
            {
                InputAction digit = player.AddAction(i.ToString(), InputActionType.Button, "<Keyboard>/" + i);
                digit.AddBinding("<Keyboard>/numpad" + i);
            }
            // Guessed keys: the scripts name these actions but not their keys.
            player.AddAction("SelectLastPower", InputActionType.Button, "<Keyboard>/backquote");
            player.AddAction("MouseRollUp", InputActionType.Button, "<Mouse>/scroll/up");
            player.AddAction("MouseRollDown", InputActionType.Button, "<Mouse>/scroll/down");
            InputAction confirm = player.AddAction("EnterBattle/EndTurn/Refit", InputActionType.Button, "<Keyboard>/space");
            confirm.AddBinding("<Gamepad>/start");
            InputAction remove = player.AddAction("RemoveUnit", InputActionType.Button, "<Keyboard>/delete");
            remove.AddBinding("<Gamepad>/buttonWest");
            player.AddAction("SelectShip", InputActionType.Button, "<Gamepad>/leftShoulder");
            player.AddAction("SelectEnemyShip", InputActionType.Button, "<Gamepad>/rightShoulder");
            player.AddAction("Tutorial", InputActionType.Button, "<Keyboard>/f1");

            foreach (InputAction action in asset)
            {
                action.m_Id = StableId(action.ToString());
                for (int i = 0; i < action.m_Bindings.Count; i++)
                {
                    InputBinding b = action.m_Bindings[i];
                    b.action = action.ToString();
                    b.id = StableId(action + "#" + i);
                    action.SetBinding(i, b);
                }
            }
            return asset;
        }

        private static Guid StableId(string key)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(key)));
            }
        }
    }
}
