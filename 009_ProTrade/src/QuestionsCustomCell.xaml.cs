/*
 * A question offered for registration; LoginQuestionPage lists the ones not yet picked.
 */
using Xamarin.Forms.Xaml;

namespace ProTrade
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionsCustomCell : CustomCell
    {
        public QuestionsCustomCell()
        {
            InitializeComponent();
        }
    }
}
