/// <summary>
/// Called by MenuManager on a menu's components when that menu opens.
/// </summary>
public interface IMenuActive
{
    void MenuActive();
}
