/*
 * Checks credentials with UserLoginRepository.Authenticate. On success it issues a JWT signed with
 * HMAC-SHA256 using the Jwt:Key setting, carrying role and user claims, with Jwt:Issuer as both
 * issuer and audience and an expiry one day ahead. On failure it returns an empty string instead
 * of a token.
 */
using Locations_api.Models.Security;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Locations_api.Repositories.SecurityRepositories;
using Locations_api.Shared;

namespace Locations_api.Services.SecurityServices;

[Service]
public class UserLoginService
{
     private readonly IConfiguration config;
     private readonly UserLoginRepository userLoginRepository;
     public UserLoginService(IConfiguration config, UserLoginRepository userLoginRepository)
     {
         this.config = config;
         this.userLoginRepository = userLoginRepository;
     }

     public String Authenticate(User user)
     {
         var claims = new List<Claim>();
         User? authenticatedUser = userLoginRepository.Authenticate(user);
        if (authenticatedUser != null){
            claims.Add(new Claim("role", authenticatedUser.role));
            claims.Add(new Claim("user", authenticatedUser.login));

            // A missing Jwt:Key makes config return null, and Encoding.GetBytes then throws.
            var key = new SymmetricSecurityKey(System.Text.Encoding.UTF8.GetBytes(config["Jwt:Key"]));
            var creds = new SigningCredentials(key, SecurityAlgorithms.HmacSha256);

            var token = new JwtSecurityToken(
                config["Jwt:Issuer"],
                config["Jwt:Issuer"],
                claims,
                expires: DateTime.Now.AddDays(1),
                signingCredentials: creds
            );

            return new JwtSecurityTokenHandler().WriteToken(token);
        }
         
         // Callers must treat the empty string as a failed login; no exception signals it.
         return "";
     }
     
    /// <summary>
    /// Passes the User to the repository and returns whatever it returns, which may be null.
    /// </summary>
    public User? save(User user){
        return userLoginRepository.save(user);
    }
}
