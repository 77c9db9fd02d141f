/// <summary>
/// Commands a caller issues to an external community link, none of them returning a value: opening
/// community pages or an article by id, posting an article with an optional image or video file
/// path, syncing a game user id, and starting, stopping and configuring a widget.
/// </summary>
public interface IGLink
{
    void executeHome();

    void executeNotice();

    void executeEvent();

    void executeMenu();

    void executeProfile();

    void executeArticle(int articleId);

    void executeArticlePost(int menuId, string subject, string content);

    void executeArticlePostWithImage(int menuId, string subject, string content, string filePath);

    void executeArticlePostWithVideo(int menuId, string subject, string content, string filePath);

    void syncGameUserId(string gameUserId);

    void startWidget();

    void stopWidget();

    void setUseWidgetVideoRecord(bool useVideoRecord);

    void setShowWidgetWhenUnloadSDK(bool useWidget);

    void executeMore();
}
