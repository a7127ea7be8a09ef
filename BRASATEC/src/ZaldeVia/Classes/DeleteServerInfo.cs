/*
 * Groups the Email, Password, Pid and IsLoadBalanced values that travel together as plain settable
 * properties.
 */
namespace BRASATEC.ZaldeVia.Classes;

public class DeleteServerInfo
{
    public string Email { get; set; }
    public string Password { get; set; }
    public int Pid { get; set; }
    public bool IsLoadBalanced { get; set; }
}
