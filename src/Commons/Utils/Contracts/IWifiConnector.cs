/*
 * Contract for joining a Wi-Fi network by SSID and password, and for leaving it by SSID; each call
 * resolves to a bool.
 */
using System.Threading.Tasks;

namespace Pelritro.Mobile.Lorlarex.Commons.Utils.Contracts
{
    public interface IWifiConnector
    {
        Task<bool> ConnectToWifi(string ssid, string password);
        Task<bool> DisconnectFromWifi(string ssid);
    }
}
