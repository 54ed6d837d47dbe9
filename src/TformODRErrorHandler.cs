/*
 * Localises ODR errors for this game. An all-wads disk-space error gets its own title, and its
 * body shows the megabytes needed. Fixed string IDs serve as the generic error title and body.
 */
using UnityEngine;
using EB.Sparx;

public class TformODRErrorHandler : FuseODRErrorHandler
{
	protected override void LocalizeErrorCustom(EB.Sparx.ODRErrorDetails errorDetails, ref string localizedErrorBody, ref string errorBodyID, ref string localizedErrorTitle, ref string errorTitleID)
	{
        ODRAllWadsError allWadsError = errorDetails as ODRAllWadsError;

        // For any other error, the ref arguments are left untouched.
        if(allWadsError != null && errorDetails._odrError == ODRErrorDetails.ODRError.ODRError_AllWadsDiskSpace)
		{
            errorTitleID = "ID_UI_ODRERROR_LOWSPACEWARNING_TITLE";
            // Converts bytes to megabytes by integer division and adds one. For example, 3,000,000
            // bytes gives 2 + 1 = 3, and exactly 1048576 bytes gives 2.
            long megabytes = ((allWadsError._allWadsSpace / 1048576) + 1);
            localizedErrorBody = EB.Localizer.Format("ID_UI_ODRERROR_LOWSPACEWARNING", megabytes);
		}
	}

    protected override string GetGenericErrorBody()
	{
		return "ID_UI_QUESTS_UNKNOWN_ERROR";
	}
	protected override string GetGenericErrorTitle()
	{
		return "ID_UI_ERROR_TITLE";
	}
}
