/*
 * Callbacks from the news filter view: andOrBtnClicked passes a position and size with the sender,
 * and deleteColumnPressed passes the Xamarin.Forms delete button.
 */
using Xamarin.Forms;
namespace ProTrade
{
    //interfaz que conntiene metodos de la ventana de filtros de las noticias de la home page
    public interface NewsFilterDelegate
    {
        void andOrBtnClicked(double X,double Y,double width,double height, object sender);
        void deleteColumnPressed(object sender, Button deleteColumnBtn);
    }
}
