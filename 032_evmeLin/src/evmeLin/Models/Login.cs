/*
 * Request models validated through data annotations. Each property marked Required is rejected
 * with the given message when it is missing. LoginModel carries the credentials plus a device name
 * and fingerprint, and FingerprintModel carries the fingerprint alone.
 */
using System.ComponentModel.DataAnnotations;

namespace evmeLin.Models
{
    public class FingerprintModel
    {
        [Required(ErrorMessage = "Fingerprint is required")]
        public string Fingerprint { get; set; }
    }

    public class LoginModel
    {
        [Required(ErrorMessage = "User Name is required")]
        public string Username { get; set; }

        [Required(ErrorMessage = "Password is required")]
        public string Password { get; set; }

        [Required(ErrorMessage = "Device Name is required")]
        public string DeviceName { get; set; }
        [Required(ErrorMessage = "Fingerprint is required")]
        public string Fingerprint { get; set; }
    }
}
