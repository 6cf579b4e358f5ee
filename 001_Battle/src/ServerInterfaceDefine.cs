using System.Security.Authentication;
using LitJson;
using UnityEngine;

public enum AuthModeOption
{
    Auth,
    AuthOnce,
    AuthOnceWss,
}

/// <summary>
/// Explicit values keep these codes stable when sent over the wire.
/// </summary>
public enum EncryptionMode
{
    PayloadEncryption = 0,
    DatagramEncryption = 10
}

/// <summary>
/// Byte keys used when passing encryption setup parameters.
/// </summary>
public static class EncryptionDataParameters
{
    /// <summary>
    /// Key for encryption mode from EncryptionDataParameters. Identifies setting for payload encryption / datagram encryption.
    /// </summary>
    public const byte Mode = 0;

    /// <summary>
    /// Key for encryption init from EncryptionDataParameters.
    /// </summary>
    public const byte Secret1 = 1;

    /// <summary>
    /// Key for encryption init from EncryptionDataParameters.
    /// </summary>
    public const byte Secret2 = 2;
}
