/*
 * Contract for reading the running program's version number.
 */
using System;

namespace VELNOLOR.Contracts.Services
{
    public interface IApplicationInfoService
    {
        Version GetVersion();
    }
}
