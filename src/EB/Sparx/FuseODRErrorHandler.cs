namespace EB.Sparx
{
    /// <summary>
    /// Words a content download error for the player: the generic title and body, unless the
    /// game's handler words the error itself (a text it sets is used as it is, an id is looked up).
    /// </summary>
    public abstract class FuseODRErrorHandler
    {
        public void LocalizeError(ODRErrorDetails errorDetails, out string title, out string body)
        {
            string bodyID = GetGenericErrorBody();
            string titleID = GetGenericErrorTitle();
            string localizedBody = null;
            string localizedTitle = null;
            LocalizeErrorCustom(errorDetails, ref localizedBody, ref bodyID, ref localizedTitle, ref titleID);
            body = localizedBody ?? Localizer.GetString(bodyID);
            title = localizedTitle ?? Localizer.GetString(titleID);
        }

        protected virtual void LocalizeErrorCustom(ODRErrorDetails errorDetails, ref string localizedErrorBody, ref string errorBodyID, ref string localizedErrorTitle, ref string errorTitleID)
        {
        }

        protected abstract string GetGenericErrorBody();

        protected abstract string GetGenericErrorTitle();
    }
}
