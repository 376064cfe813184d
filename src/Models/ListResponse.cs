/*
 * Pairs a List of T with BasicModel's error and HTTP info.
 */
using System.Collections.Generic;

namespace BraleVel.Models
{
    public class ListResponse<T> : BasicModel
    {
        public List<T> List { get; set; }
    }
}
