// Stand-in for Boomlagoon JSON: the game imports Boomlagoon.JSON and calls nothing from it; JSONObject only gives the namespace a type.
namespace Boomlagoon.JSON
{
    public class JSONObject { }
}
