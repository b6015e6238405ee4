namespace ProTrade
{
    /// <summary>
    /// One trading account of the user, as the account choice lists it.
    /// </summary>
    public class LoginAccountModel : ObservableModel
    {
        public string AccountId { get; set; }
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }

        public string AccountType { get; set; }
        public string DisplayAccountId { get; set; }
    }
}
