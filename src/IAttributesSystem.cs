using System;

public interface IAttributesSystem
{
    /// <summary>
    /// Each frame, reset to base values, let the systems apply their modifiers, then call
    /// PostUpdateAttributes once all of them have run.
    /// </summary>
    void ResetToBaseAttributes();
    void PostUpdateAttributes();    //done after all systems have updated modifiers for this time frame

	// Attribute Getters
    StatAttribute GetStatAttribute( string attributeName );
    ResourceAttribute GetResourceAttribute( string attributeName );

	// Attribute Chance Getters
	float GetChanceModifierAttribute();

    /// <summary>
    /// Debug only
    /// </summary>
    string GetDebugString();
}
