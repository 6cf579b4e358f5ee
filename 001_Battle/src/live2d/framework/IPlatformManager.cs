/*
 * Platform hooks that load bytes, strings, Live2D models and numbered textures from a path and
 * name, plus a log call.
 */
namespace live2d.framework
{
    public interface IPlatformManager
    {
        byte[] loadBytes(string path, string _name);
        string loadString(string path, string _name);
        ALive2DModel loadLive2DModel(string path, string _name);
        void loadTexture(ALive2DModel model, int no, string path, string _name);
        void log(string txt);
    }
}
