/*
 * Service that builds bitmap wrappers, either from an image file path or from a byte buffer with a
 * size, returning a new instance on each call under a fixed service name.
 */
using Core.Graphics;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Graphics
{
    public class BitmapWrapperFactory : IBitmapWrapperFactory, IService
    {
        public string ServiceName
        {
            get
            {
                return "BitmapWrapperFactory";
            }
        }

        public IBitmapWrapper Create(string path)
        {
            return new BitmapWrapper(path);
        }

        public IBitmapWrapper Create(byte[] bytes, int size)
        {
            return new BitmapWrapper(bytes, size);
        }
    }
}
