// Stand-in for the Procedural UI Image asset (UnityEngine.UI.ProceduralImage): an Image with rounded corners.
namespace UnityEngine.UI.ProceduralImage
{
    public class ProceduralImage : Image
    {
    }
}
