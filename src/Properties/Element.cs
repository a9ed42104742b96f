namespace Sage.PL.FK.Api.Module.Properties
{
    /// <summary>
    /// Nazwy elementów (poleceń) rozwijania analityk do poziomu.
    /// </summary>
    public static class Element
    {
        public const string ExpandAnalytics1Level = nameof(ExpandAnalytics1Level);

        public const string ExpandAnalytics2Level = nameof(ExpandAnalytics2Level);

        public const string ExpandAnalytics3Level = nameof(ExpandAnalytics3Level);

        public const string ExpandAnalytics4Level = nameof(ExpandAnalytics4Level);

        public const string ExpandAnalytics5Level = nameof(ExpandAnalytics5Level);
    }
}
