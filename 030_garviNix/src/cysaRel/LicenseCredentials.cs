/*
 * Holds a signed-in user's license session: tokens, active team, security passport, the hardware
 * tied to the license and the chosen platform. Credentials owns one AllocatedHardware, which owns
 * an allocated and a candidate Hardware record, and each Reset calls the one below it. The two
 * license checks read the fields that Reset clears.
 */
using garviNix.IO.telbeNix;
namespace garviNix.cysaRel
{
    public class Hardware
    {
		public string Id { get; set; }
		public string Name { get; set; }
		public string HardwareKey { get; set; }
		public string CreatedAt { get; set; }
		public string LastRegisteredAt { get; set; }

		public void Reset()
		{
			Id = string.Empty;
			Name = string.Empty;
			HardwareKey = string.Empty;
			CreatedAt = string.Empty;
			LastRegisteredAt = string.Empty;
		}
	}

    public class AllocatedHardware
    {
		public bool MustDeallocate { get; set; }
		public Hardware Allocated { get; set; }
		public Hardware Candidate { get; set; }
		public AllocatedHardware()
		{
			MustDeallocate = false;
			Allocated = new Hardware();
			Candidate = new Hardware();
		}

		/// <summary>
		/// Clears only the deallocation flag and the allocated record; the Candidate record keeps
		/// its values.
		/// </summary>
		public void Reset()
		{
			MustDeallocate = false;
			Allocated.Reset();
		}
	}


    public class Credentials
    {
        public string Email { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
        public string ActiveTeamName { get; set; }
        public Team ActiveTeam { get; set; }
        public string SecurityPassport { get; set; }

        public string FingerPrintTimeStamp { get; set; }

        public AllocatedHardware AllocatedHardware { get; set; }

		public bool UseStagingServer { get; set; }

		public LicensePlatform Platform { get; set; }

		public string ProductVersion { get; set; }

		public Credentials()
        {
            Email = string.Empty;
            Token = string.Empty;
            RefreshToken = string.Empty;
            ActiveTeamName = string.Empty;
            SecurityPassport = string.Empty;
            AllocatedHardware = new AllocatedHardware();
		}

        /// <summary>
        /// Email, active team, platform, product version and the staging choice all survive, so a
        /// later sign-in can reuse them.
        /// </summary>
        public void Reset()
        {
            // keep email AND user
            Token = string.Empty;
            RefreshToken = string.Empty;
            //This three lines MUST be kept and not removed
            SecurityPassport = string.Empty;
            FingerPrintTimeStamp = string.Empty;
            AllocatedHardware.Reset();
		}

		public bool IsValid()
        {
            // True when any one of the three is non-empty, so an email alone still counts; false
            // only when all three are null or empty.
            return !string.IsNullOrEmpty(Email) || !string.IsNullOrEmpty(Token) || !string.IsNullOrEmpty(RefreshToken);
        }

        public bool IsaMustDeallocateLicense()
        {
            return AllocatedHardware.MustDeallocate;
        }

        public bool IsValidLicense() //true if not must deallocate license
        {
            // After Credentials.Reset the passport is empty, so this stays false until a new
            // passport is set.
            return !string.IsNullOrEmpty(SecurityPassport) && !AllocatedHardware.MustDeallocate;
		}
    }


	public class LicensePlatform
	{
		public static string ComponentsPlatform => "COM";
		public static string ComponentsPlatformName => "Components";

		public PlatformType PlatformType { get; set; }
		public string Name { get; set; }
		public string Id { get; set; }
		public string AllocatedId { get; set; }

		public LicensePlatform()
		{
		}
	}

}//end NS
