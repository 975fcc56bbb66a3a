/*
 * Five ordered levels, Lowest through Highest, with int values 0 to 4.
 */
namespace App.Tiers
{
    enum Tier
    {
        Lowest,
        Low,
        Medium,
        High,
        Highest,
    }
}
