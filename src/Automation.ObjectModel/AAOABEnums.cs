namespace Automation.ObjectModel
{
    /// <summary>
    /// The names of the attributes and properties of an accessibility object
    /// </summary>
    public enum AAOABObjectPropertyName
    {
        AccTechTypeDisplayName,
        Value,
        ControlTypeForCapture,
        ObjectId,
        Label,
        Role,
        ObjectType,
        WindowTitle,
        ObjectTop,
        ObjectLeft,
        ObjectHeight,
        ObjectWidth,
        ObjectPath,
        ObjectState,
        ApplicationType
    }

    /// <summary>
    /// The roles of an accessibility object
    /// </summary>
    public enum AAOABObjectType
    {
        DropDown,
        SplitButton,
        SplitButtonMenu,
        ComboBox,
        ListItem,
        WindowsMenu,
        SubWindowsMenu,
        ContextMenu,
        MenuItem,
        Tab,
        TabItem,
        ToolBar,
        ToolBarMenu,
        ToolBarButton,
        TreeListItem,
        List,
        ComboList,
        EditComboBox,
        Hyperlink,
        Common,
        Menu,
        MenuBar,
        Text,
        StatusBar,
        StatusBarPane
    }

    /// <summary>
    /// The accessibility technologies a window is read with
    /// </summary>
    public enum AAOABTechnologyType
    {
        AAOABTech_JavaAccessBridge,
        AAOABTech_MSAA
    }

    /// <summary>
    /// The application types of a technology
    /// </summary>
    public enum AAOABApplicationType
    {
        None
    }

    /// <summary>
    /// The modes a technology reads a window in
    /// </summary>
    public enum AAOABTechnologyMode
    {
        AAOABTechModeActivation
    }
}
