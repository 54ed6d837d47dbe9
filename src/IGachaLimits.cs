/*
 * Gacha limits per store item: tracking, can-use checks, recording use (default amount 1), current
 * and limit counts, and availability.
 */
using EB.Sparx;

public interface IGachaLimits
{
    bool IsTracked(GameStorePricing item);
    bool CanUse(GameStorePricing item);
    void OnUse(GameStorePricing item, int amount = 1);
    void GetLimit(out int current, out int limit);
    bool IsLimited(int count, GameStorePricing item, out int available);
}
