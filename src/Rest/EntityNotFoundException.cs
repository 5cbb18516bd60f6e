/*
 * Exception with only a message, thrown by the REST client on 404.
 */
using System;

namespace ClrLib.Rest
{
    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(string message)
            : base(message)
        {
        }
    }
}
