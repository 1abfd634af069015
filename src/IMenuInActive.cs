/// <summary>
/// Called by MenuManager on a menu's components when that menu closes.
/// </summary>
public interface IMenuInActive
{
    void MenuInActive();
}
