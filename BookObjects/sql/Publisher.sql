create table Publisher (
    IDPublisher int identity(1,1) primary key,
    NamePublisher nvarchar(100) not null,
    SitePublisher nvarchar(200) null
);
