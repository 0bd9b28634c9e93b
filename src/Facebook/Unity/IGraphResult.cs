namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Graph response.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets the result as a list.
        /// </summary>
        IList<object> ResultList
        {
            get;
        }

        /// <summary>
        /// Gets the result as a texture.
        /// This could be null if the result is a dictionary or list.
        /// </summary>
        Texture2D Texture
        {
            get;
        }
    }
}
