using UnityEngine;

namespace CubeClear
{
    /// <summary>
    /// A button of the statistics chart (its parent) that charts one dimension.
    /// </summary>
    public class ToolsStatisticsDimButtonScp : MonoBehaviour
    {
        /// <summary>
        /// The recorded values of a game, in the order of a record's items.
        /// </summary>
        public enum Dimension
        {
            SCORE,
            LEVEL,
        }

        public Dimension dimension;

        public void Click()
        {
            transform.parent.GetComponent<ToolsStatisticsImgScp>().ShowChart(dimension);
        }
    }
}
