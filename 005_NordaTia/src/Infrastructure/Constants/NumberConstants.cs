namespace NordaTia
{
    public static class NumberConstants
    {
        /// <summary>
        /// The "nothing chosen" id, as BaseSelectViewModel.SelectedItemId starts.
        /// </summary>
        public const int NegativeOne = -1;
    }
}
