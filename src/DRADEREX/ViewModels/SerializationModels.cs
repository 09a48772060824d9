/*
 * Plain data shapes: a list wrapper pairing a total record count with a result list, and a store
 * item carrying like state, image, title and price.
 */
using System;
using System.Collections.Generic;
namespace Draderex.ViewModels
{
    public class PublicModelList<T>
    {
        public int TotalRecords { get; set; }

        public List<T> Result { get; set; }
    }

    public class Store
    {
        public int Id { get; set; }
        public Boolean IsLike { get; set; }
        /// <summary>
        /// Every new item starts with the image name favorite.png until it is set.
        /// </summary>
        public String Favorite { get; set; } = "favorite.png";
        public String ImageUrl { get; set; }
        public String Title { get; set; }
        public double Price { get; set; }
    }
}
