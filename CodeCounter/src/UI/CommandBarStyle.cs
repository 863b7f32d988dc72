namespace CodeCounter.UI {
    /// <summary>
    /// Command bar style.
    /// </summary>
    public enum CommandBarStyle {
        /// <summary>
        /// Menu.
        /// </summary>
        Menu = 0,
        /// <summary>
        /// ToolBar.
        /// </summary>
        ToolBar = 1,
    }
}
