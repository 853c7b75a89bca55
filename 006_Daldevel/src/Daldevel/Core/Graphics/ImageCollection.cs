using System;
using System.Collections.Generic;
using Daldevel.Drawing;

namespace Daldevel.Core.Graphics
{
    /// <summary>
    /// The images of an image list; an image added with an action is kept as the action makes it (e.g. tinted for
    /// the selected state). An image's key is its name.
    /// </summary>
    public class ImageCollection
    {
        private readonly List<Image> images = new List<Image>();

        public int Count => this.images.Count;

        public Image this[int index] => this.images[index];

        public Image this[string key] => this.images.Find(image => image.ImageName == key);

        public void Add(Image image)
        {
            this.images.Add(image);
        }

        public void Add(Image image, Func<Image, Image> action)
        {
            this.images.Add(action == null ? image : action(image));
        }

        public void AddRange(Image[] images, Func<Image, Image>[] actions)
        {
            for (int i = 0; i < images.Length; i++)
            {
                this.Add(images[i], actions[i]);
            }
        }

        public void Clear()
        {
            this.images.Clear();
        }

        public bool ContainsKey(string key)
        {
            return this.IndexOfKey(key) >= 0;
        }

        public int IndexOf(Image image)
        {
            return this.images.IndexOf(image);
        }

        public int IndexOfKey(string key)
        {
            return this.images.FindIndex(image => image.ImageName == key);
        }
    }
}
