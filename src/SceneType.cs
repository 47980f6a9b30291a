/// <summary>
/// Which Lua entry StartScene calls: main for MAIN, upgradeMain for UPDATE, loadingScene for LOADING.
/// </summary>
public enum SceneType
{
    MAIN,
    UPDATE,
    LOADING
}
