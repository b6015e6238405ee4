/*
 * OTP generation and validation plus PIN validation; the OTP calls report an int and a string,
 * while ValidateTPin reports a single string.
 */
using System;

namespace ProTrade
{
    //interfaz de los metodos que servicios que la empresa maneja
    public interface ITpinService
    {
        void GenerateOtp(string SendType, Action<int, string> responseCallback);
        void ValidateOtp(string Otp, Action<int, string> responseCallback);
        void ValidateTPin(string tpin, Action<string> responseCallback);
    }
}
