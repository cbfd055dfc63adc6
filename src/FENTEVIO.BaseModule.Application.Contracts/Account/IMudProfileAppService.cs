using System.Threading.Tasks;

namespace FENTEVIO.BaseModule.Account;

/// <summary>
/// The signed-in user's profile as the profile page shows it, and the user's picture.
/// </summary>
public interface IMudProfileAppService
{
    Task<MudProfileDto> GetAsync();

    /// <summary>
    /// The stored picture, or null when none is stored.
    /// </summary>
    Task<byte[]> GetProfilePictureAsync();

    /// <summary>
    /// Stores the picture; null removes the stored one.
    /// </summary>
    Task SetProfilePictureAsync(byte[] picture);
}
