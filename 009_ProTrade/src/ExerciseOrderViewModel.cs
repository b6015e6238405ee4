/*
 * The exercise or delivery order being confirmed: what PlaceExerciseOrder collected, shown by
 * ConfirmExerciseOrderWidget's rows and sent when confirmed.
 */
namespace ProTrade
{
    public class ExerciseOrderViewModel
    {
        public ScripModel scripModel { get; set; }
        public string Exchange { get; set; }
        public string Symbol { get; set; }
        public string TransType { get; set; }
        public string Quantity { get; set; }
        public string ExerciseTypeSymbol { get; set; }
        public string Demat { get; set; }
        public string ExerciseOrderNumber { get; set; }
        public bool IsEdit { get; set; }
    }
}
