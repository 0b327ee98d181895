using Charting;

namespace ChartDirector
{
    /*
     * @brief A layer for scatter charts.
     */
    public class ScatterLayer : LineLayer
    {
        /*
         * @brief Creates a new ScatterLayer.
         */
        public ScatterLayer() 
        {
        }
    }
}
