/*
 * Runs the menus as a history list whose index 0 is the current menu. Opening moves a menu to the
 * front, and closing removes it and re-shows the new front. Each change toggles GameObjects, plays
 * object effects, calls MenuActive or MenuInActive on the menu's components, raises menuChanged
 * and logs analytics. Time.timeScale follows the front menu and returns to the value saved before
 * the first menu opened once the history empties. Awake registers message menus by MessageType,
 * and MessageBox opens them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using System;
using System.Collections.Generic;
using System.Reflection;

namespace WelbeVel.Menus
{
    public class MenuManager : MonoBehaviour
    {
        public bool closeParentMenu;
        public MenuManager.Menu[] menus;
        public Action<Menu> menuChanged;

		[NonSerialized] private static MenuManager _instance;
        public static MenuManager instance
        {
            get {
                // Falls back to a scene search when accessed before any Awake has set the
                // instance.
                if (_instance == null) { _instance = FindObjectOfType<MenuManager>(); }
                return _instance;
            }
        }

        public int startupMenu = -1;
        public bool saveMenuToHistory = true;
        public Menu currentMenu
        {
            get {
                // Menus opened with saveInHistory false never become current.
                if (menusHistory.Count != 0) { return menusHistory[0]; }
                return null;
            }
        }

        #region Private/Protected Values
        /// <summary>
        /// Time scale saved before any menu opened; set in Start and whenever OpenMenu finds the
        /// history empty.
        /// </summary>
        private float resetTimeScale;
        private bool started;
        /// <summary>
        /// Scaled time accumulated in Update; it stops growing while Time.timeScale is 0.
        /// </summary>
        private float count;
        private List<Menu> menusHistory = new List<Menu>();
        private Dictionary<MessageType, MessageWindowsInfo> messagesWindows = new Dictionary<MessageType, MessageWindowsInfo>();

        public int pauseMenu = -1;

        private class MessageWindowsInfo
        {
            public int index;
            public MessageMenu messageMenu;
        }

		protected void Awake()
		{
			// Only the first MenuManager to wake claims the static instance.
			if (_instance == null) { _instance = this; }
			for (int i = 0; i < menus.Length; i++) {
				Menu menu = menus[i];
				MessageMenu messageMenu = menu.menu != null ? menu.menu.GetComponent<MessageMenu>() : null;
				// If two menus share a MessageType, the first in the array is the one MessageBox
				// uses.
				if (messageMenu != null && !messagesWindows.ContainsKey(messageMenu.messageType)) {
					MessageWindowsInfo info = new MessageWindowsInfo();
					info.index = i;
					info.messageMenu = messageMenu;
					messagesWindows.Add(messageMenu.messageType, info);
				}
				if (menu.menu != null) { menu.menu.SetActive(false); }
			}
		}

		protected void Start()
        {
            resetTimeScale = Time.timeScale;
			// A startupMenu of -1 means nothing opens at start.
			if (startupMenu >= 0) { OpenMenu(startupMenu, closeParentMenu, saveMenuToHistory); }
            started = true;
        }

        #region Close/Open Menu
        public void CloseAllMenus()
        {
            Time.timeScale = resetTimeScale;

            if (menus == null) { return; }
            foreach (Menu menu in menus)
            {
                // Only menus that are active get their inactive effects and MenuInActive
                // callbacks.
                if (menu.menu != null && menu.menu.activeSelf) { SetMenuState(menu, false); }
            }

            menusHistory.Clear();
            MenuChanged(null);
        }

        public Menu OpenMenu(string name, bool closeParent = false, bool saveInHistory = true)
        {
            // FindIndex gives -1 for an unknown name, which the int overload turns into a null
            // result.
            int index = Array.FindIndex(menus, m => m.name == name);
            return OpenMenu(index, closeParent, saveInHistory);
        }

        public Menu OpenMenu(int index, bool closeParent = false, bool saveInHistory = true)
        {
            if (index < 0 || index >= menus.Length) { return null; }
            // Reopening the current menu returns it without toggling, events or time scale
            // changes.
            if (currentMenu == menus[index]) { return currentMenu; }
            if (menusHistory.Count == 0) { resetTimeScale = Time.timeScale; }

            // The parent is hidden but stays in history, so closing the new menu brings it back.
            // Example: open A gives [A]; open B with closeParent gives [B, A] with A hidden;
            // CloseCurrentMenu hides B and re-shows A with A's timeScale.
            if (closeParent && menusHistory.Count != 0) { SetMenuState(menusHistory[0], false); }

            var menu = menus[index];
            SetMenuState(menu, true);
            MenuChanged(menu);

            Time.timeScale = menu.timeScale;

            if (saveInHistory) { AddMenusToHistory(menu); }

            return menu;
        }

        public void CloseMenu(string name)
        {
            int newIndex = -1;
            for (int i = 0; i < menus.Length; i++) {
                if (menus[i].name == name) {
                    newIndex = i;
                    break;
                }
            }
            CloseMenu(newIndex);
        }

        /// <summary>
        /// Works on any menu, not only the current one; afterwards the front of the history is
        /// re-shown and its time scale applied.
        /// </summary>
        public void CloseMenu(int index)
        {
            if (index < 0 || index >= menus.Length) { return; }
            var menu = menus[index];
            menu.menu.SetActive(false);

            SetMenuState(menu, false);

            RemoveMenuFromHistory(menu);

            if (menusHistory.Count != 0) {
                Time.timeScale = menusHistory[0].timeScale;
                SetMenuState(menusHistory[0], true);
                MenuChanged(menusHistory[0]);
            }
            else {
                Time.timeScale = resetTimeScale;
                MenuChanged(null);
            }
        }

        public void CloseCurrentMenu()
        {
            if (menusHistory.Count != 0) {
                SetMenuState(menusHistory[0], false);
                RemoveMenuFromHistory(menusHistory[0]);
                if (menusHistory.Count != 0) {
                    Time.timeScale = menusHistory[0].timeScale;
                    SetMenuState(menusHistory[0], true);
                    MenuChanged(menusHistory[0]);
                }
            }
            // Also reached when the history was already empty, so the saved time scale is restored
            // either way.
            if (menusHistory.Count == 0) {
                Time.timeScale = resetTimeScale;
                MenuChanged(null);
            }
        }
        #endregion

        #region Pause
        public void OnApplicationPause(bool pauseStatus)
        {
            // Ignored until Start has run, during the first two seconds of scaled time, when no
            // pause menu is set, or while any menu is open.
            if (!started || count < 2f || pauseMenu == -1 || currentMenu != null) { return; }


            if (!pauseStatus) { OpenMenu(pauseMenu); }


            // The delayed call runs after OpenMenu has applied the pause menu's own timeScale, so
            // the game ends up at 0.
            if (!pauseStatus)
            {
                DOVirtual.DelayedCall(0.01f, () => {
                    Time.timeScale = 0f;
                });
            }
        }

        private void Update()
        {
            count += Time.deltaTime;
        }
        #endregion

        #region Message Box
        /// <summary>
        /// Overload that takes the type as second argument and leaves the title empty.
        /// </summary>
        public MessageMenu MessageBox(string message, MessageType messageType = MessageType.Default, Action onConformClick = null, Action onCancelClick = null) {
            return MessageBox(message, string.Empty, messageType, onConformClick, onCancelClick);
        }

        public MessageMenu MessageBox(string message, string titel = "", MessageType messageType = MessageType.Default, Action onConformClick = null, Action onCancelClick = null)
        {
            // Returns null when no menu carries a MessageMenu of this type.
            if (!messagesWindows.ContainsKey(messageType)) { return null; }

            MessageWindowsInfo info = messagesWindows[messageType];
            OpenMenu(info.index);
            info.messageMenu.message = message;
            info.messageMenu.titel = titel;

            // Listeners from earlier boxes are cleared so only this call's callbacks fire.
            info.messageMenu.onConformClick.RemoveAllListeners();
            info.messageMenu.onCancelClick.RemoveAllListeners();
            if (onConformClick != null) { info.messageMenu.onConformClick.AddListener(() => { onConformClick(); }); }
            if (onCancelClick != null) { info.messageMenu.onCancelClick.AddListener(() => { onCancelClick(); }); }
            return info.messageMenu;
        }
        #endregion

        #region Helper Methodes
        private void AddMenusToHistory(Menu menu)
        {
            // Moves the menu to the front without duplicates; already at the front does nothing.
            // Example: [B, A, C] plus C gives [C, B, A].
            int index = menusHistory.IndexOf(menu);
            if (index != 0 && index != -1) { menusHistory.RemoveAt(index); }
            if (index != 0) { menusHistory.Insert(0, menu); }
        }

        private void RemoveMenuFromHistory(Menu menu)
        {
            if (menusHistory.Count == 0) { return; }
            menusHistory.Remove(menu);
        }

        protected void SetMenuState(Menu menu, bool value)
        {
            // A null menu skips toggling and analytics but still raises menuChanged with null.
            if (menu != null)
            {
                menu.menu.SetActive(value);
                if (value) {
                    PlayObjectEffect(menu.menuActive);
                    FunctionCall<IMenuActive>(menu.menu, "MenuActive");
                }
                else {
                    PlayObjectEffect(menu.menuInActive);
                    FunctionCall<IMenuInActive>(menu.menu, "MenuInActive");
                }
                // Logged on both opening and closing.
                AnalyticsManager.instance.CreateEvent("menus", menu.name);
            }
            if (menuChanged != null) { menuChanged(menu); }
        }

        protected void PlayObjectEffect(ObjectEffect[] objectEffects)
        {
            if (objectEffects == null) { return; }
            foreach (var effect in objectEffects)
            {
                if (effect.gameObject == null) { continue; }
                effect.gameObject.SetActive(effect.enable);
            }
        }

        protected void MenuChanged(Menu menu)
        {
            // Screen analytics are only recorded for an actual menu, not when all are closed.
            if (menuChanged != null) { menuChanged(menu); }
            if (menu != null) { AnalyticsManager.instance.CreateScreen(menu.name); }
        }

        protected void FunctionCall<T>(GameObject menu, string methodName, object[] paratmeters = null) where T : class
        {
            // Calls the named public method of interface T on every component of the menu that
            // implements it, through reflection; null parameters mean a call with no arguments.
            var events = menu.GetComponents<T>();
            if (events == null) { return; }

            var methodInfo = typeof(T).GetMethod(methodName);
            foreach (var e in events)
            {
                if (events != null) { methodInfo.Invoke(e, paratmeters); }
            }
        }
        #endregion

        #region Enum/Classes
        [Serializable]
        public class ObjectEffect
        {
            public GameObject gameObject;
            public bool enable;
        }

        public enum OnClickType
        {
            None, Diasable, Close
        }

        [Serializable]
        public class Menu
        {
            public string name;
            public GameObject menu;
            /// <summary>
            /// Applied to Time.timeScale while this menu is at the front.
            /// </summary>
            public float timeScale;
            public ObjectEffect[] menuActive;
            public ObjectEffect[] menuInActive;
        }

		protected virtual void OnDestroy()
		{
			// Resets to 1 rather than to the saved scale.
			Time.timeScale = 1f;
		}
		#endregion
	}
	#endregion
}
